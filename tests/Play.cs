using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game's state is static, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Plays a scene as example/ builds it, through the commands a player types, and reads the screen.
/// </summary>
public static class Play
{
	public const string Stop = "enter Parking; stay Parking 4; enter Passengers; enter Passengers";
	public const string Win = Stop + "; " + Stop + "; enter DestinationParking; stay DestinationParking 4; wait 7";

	public static void Start (string scene, string commands, params (string key, int value)[] saved)
	{
		PlayerPrefs.DeleteAll ();
		foreach ((string key, int value) in saved)
			PlayerPrefs.SetInt (key, value);
		Time.timeScale = 1;
		GameConstants.InGarage = GameConstants.Repairing = false;
		Host.Start (scene);
		Do (commands);
	}

	public static void Do (string commands)
	{
		foreach (string command in commands.Split (';').Select (c => c.Trim ()).Where (c => c != ""))
			Assert.Equal ("", Host.Do (command));
	}

	public static bool Shown (string name)
	{
		return GameObject.Find (name) != null;
	}

	public static string Text (string name)
	{
		return GameObject.Find (name).GetComponent<Text> ().text;
	}

	public static int Saved (string key)
	{
		return PlayerPrefs.GetInt (key, -1);
	}
}
