/*
 * Checks the game's jobs by building scenes, feeding them the host's commands and optional saved
 * values, then asserting which objects are shown, what labels read, what is saved and how time
 * runs. Engine, PlayerPrefs, Time, Screen and HealthBar.CurHP keep static state between tests, so
 * a test sets anything it checks beforehand. A few tests call helpers of GameConstants,
 * LevelScript and Utils directly, without a scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// One test a job of ../shared/JOBS.md, in its order.
/// </summary>
public class JobTests
{
	/// <summary>
	/// Lists the menu canvases now shown, in this fixed order; a single name means exactly one is
	/// showing.
	/// </summary>
	static string Canvases ()
	{
		string[] canvases = { "BusSelectionCanvas", "ColorSelectionCanvas", "LevelSelectionCanvas", "ModeSelectionCanvas", "DayNightSelectionCanvas" };
		return string.Join (",", canvases.Where (Shown));
	}

	[Fact]
	public void Splash_KeepsTheScreenAwakeAndLoadsTheMenu ()
	{
		// Set to 0 first, so the assertion proves Splash changed the static value.
		Screen.sleepTimeout = 0;
		Start ("Splash", "");
		Assert.Equal (SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Do ("click LoadMenu");
		Assert.Equal ("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void BrowseBuses_ShowsEachBusWithItsSpecsLockAndPrice ()
	{
		// wait 0.1 runs five frames of 0.02 seconds.
		Start ("MainMenu", "wait 0.1");
		Assert.True (Shown ("Bus1") && Shown ("Specs1") && Shown ("PlayButton"));
		Assert.False (Shown ("ButtonLeft") || Shown ("Lock"));
		Assert.Equal ("Own", Text ("Price"));

		Do ("click Right; wait 0.1");
		Assert.True (Shown ("Bus2") && Shown ("Specs2") && Shown ("Lock") && Shown ("ButtonLeft"));
		Assert.False (Shown ("Bus1") || Shown ("Specs1") || Shown ("PlayButton"));
		// Bus2's price of 100 comes from the menu's price array.
		Assert.Equal ("100", Text ("Price"));

		// From Bus2, three taps reach Bus5, so the fourth tap checks that Right does nothing at
		// the last bus.
		Do ("click Right; click Right; click Right; click Right; wait 0.1");
		Assert.True (Shown ("Bus5"));
		Assert.False (Shown ("ButtonRight"));
	}

	[Fact]
	public void BuyBus_NeedsAsManyPointsAsThePriceAndSavesTheBus ()
	{
		// 99 points is one short of Bus2's price of 100.
		Start ("MainMenu", "click Right; wait 0.1; click LockClick", ("Total_Points", 99));
		Assert.True (Shown ("NtEnghCash"));
		Assert.False (Shown ("UnlockRequest"));
		Do ("click LockOkClick");
		Assert.False (Shown ("NtEnghCash"));

		PlayerPrefs.SetInt ("Total_Points", 100);
		Do ("click LockClick");
		Assert.True (Shown ("UnlockRequest"));
		Do ("click UnlockRequest_No");
		Assert.False (Shown ("UnlockRequest"));

		Do ("click LockClick; click UnlockRequest_Yes; wait 0.1");
		// 100 points minus the price of 100 leaves 0.
		Assert.Equal (0, Saved ("Total_Points"));
		Assert.Equal (1, Saved ("Unlocked2"));
		Assert.Equal ("0", Text ("UHave"));
		Assert.Equal ("Own", Text ("Price"));
		Assert.True (Shown ("PlayButton"));
		Assert.False (Shown ("Lock"));
	}

	[Fact]
	public void MenuFlow_MovesBetweenCanvasesAfterEachFade ()
	{
		// The second tap comes while the first fade runs, and the flow still ends on the day or
		// night canvas.
		Start ("MainMenu", "click BusSelectionToDayNightSelection; click DayNightToBusSelection; wait 4");
		Assert.Equal ("DayNightSelectionCanvas", Canvases ());
		Do ("click DayNightToModeSelectionNight");
		Assert.True (Shown ("commingSoonDLg"));
		Do ("click OKBtnCommingsoon");
		Assert.False (Shown ("commingSoonDLg"));

		Do ("click DayNightToModeSelectionDay; wait 3");
		Assert.Equal ("ModeSelectionCanvas", Canvases ());
		Assert.Equal (0, Saved ("Night_Mode"));
		Do ("click ModeSelectionToDayNightSelection; wait 3");
		Assert.Equal ("DayNightSelectionCanvas", Canvases ());
		Do ("click DayNightToBusSelection; wait 3");
		Assert.Equal ("BusSelectionCanvas", Canvases ());
		Do ("click GoToLevelSelection; wait 3");
		Assert.Equal ("LevelSelectionCanvas", Canvases ());
		Do ("click LevelSelectionToModeSelection; wait 3");
		Assert.Equal ("ModeSelectionCanvas", Canvases ());
		Do ("click NormalMode_Click; wait 3");
		Assert.Equal ("LevelSelectionCanvas", Canvases ());

		Do ("click BusSelect_Back");
		Assert.Equal ("BusSelectionCanvas", Canvases ());
		Assert.False (Shown ("LoadingScreen"));
		Do ("click Customize; wait 4");
		Assert.Equal ("ColorSelectionCanvas", Canvases ());
		Do ("click FreeMode_Click; wait 3");
		Assert.Equal ("FreeMode", Application.loadedLevelName);
	}

	[Theory]
	[InlineData (2, 3)]
	[InlineData (3, 3)]
	public void PlayLevel_PicksUpEachStopAndWinsAtTheDestination (int unlocked, int unlockedAfter)
	{
		// The second row starts with 3 already unlocked, so finishing level 2 leaves it at 3.
		Start ("Scene1", "", ("Selected_Level", 2), ("UnlockedLevels", unlocked), ("tutorial", 3));
		// With Selected_Level 2 the bus stands at Spawn2, which the built level puts at x 20.
		Assert.Equal (20, GameObject.Find ("Bus").transform.position.x);
		Assert.True (Shown ("Stop1"));
		Assert.False (Shown ("Stop2") || Shown ("Timer"));

		// stay Parking 4 runs 200 frames with the bus held at zero velocity.
		Do ("enter Parking; stay Parking 4; enter Passengers");
		Assert.True (Shown ("AnimatedCamera"));
		Assert.Equal ("1", Text ("PassengerCount"));
		Do ("enter Passengers; wait 1.1");
		Assert.True (Shown ("Stop2"));
		Assert.Equal ("119", Text ("Time"));

		Do (Stop);
		Assert.True (Shown ("Destination"));
		Assert.Equal ("4", Text ("PassengerCount"));
		Do ("wait 1");
		Assert.Equal ("234", Text ("Time"));

		Do ("enter DestinationParking; stay DestinationParking 4; wait 7");
		Assert.True (Shown ("GameComplete"));
		Assert.Equal ("150", Text ("Earning"));
		Assert.Equal ("00:19", Text ("Passeng"));
		Assert.Equal (150, Saved ("Total_Points"));
		Assert.Equal (unlockedAfter, Saved ("UnlockedLevels"));
	}

	[Theory]
	[InlineData ("enter Water", "GameFail")]
	[InlineData ("enter Passengers", "HitPerson")]
	[InlineData (Stop + "; wait 121", "TimeUp")]
	[InlineData ("hit 34", "GameFail")]
	public void LoseLevel_ShowsItsDialogAndStopsTime (string commands, string dialog)
	{
		// Debug.Log writes to standard error in the stub, so swapping the writer captures the
		// player's log. The writer is restored before asserting, and exactly one interstitial line
		// is expected.
		var stderr = System.Console.Error;
		var log = new System.IO.StringWriter ();
		System.Console.SetError (log);
		Start ("Scene1", commands, ("tutorial", 3));
		System.Console.SetError (stderr);
		Assert.True (Shown (dialog));
		Assert.Equal ("0", Text ("Earning"));
		Assert.Equal (0, Time.timeScale);
		Assert.Single (log.ToString ().Split ('\n'), line => line == "ad: an interstitial would show");
	}

	[Fact]
	public void Damage_ShrinksTheBarAndShowsSmokeThenFire ()
	{
		Start ("Scene1", "hit 14", ("tutorial", 3));
		// The third argument compares to three decimal places.
		Assert.Equal (0.58f, GameObject.Find ("HBar").transform.localScale.x, 3);
		Assert.True (Shown ("Bus_Smoke"));
		Assert.False (Shown ("Bus_Fire"));
		Do ("hit 10");
		Assert.True (Shown ("Bus_Fire"));
		Assert.False (Shown ("Bus_Smoke"));

		// Each row sets health directly, then one frame (0.02 seconds) updates the effects: 0.61
		// shows neither, 0.6 smoke and 0.3 fire.
		foreach ((float health, bool smoke, bool fire) in new [] { (0.61f, false, false), (0.6f, true, false), (0.3f, false, true) }) {
			HealthBar.CurHP = health;
			Do ("wait 0.02");
			Assert.Equal ((smoke, fire), (Shown ("Bus_Smoke"), Shown ("Bus_Fire")));
		}
	}

	[Fact]
	public void GarageRepair_ChargesAPointEveryFourthStepUntilFull ()
	{
		Start ("Scene1", "hit 4; enter GarageParking; click RepairDown", ("Total_Points", 1), ("tutorial", 3));
		Assert.True (Shown ("InsuficientMoney"));
		Assert.False (Shown ("Controls"));
		Do ("click InsufficientMoney_OK");
		Assert.False (Shown ("InsuficientMoney"));

		PlayerPrefs.SetInt ("Total_Points", 20);
		Assert.True (Shown ("RepairButton"));
		Do ("click RepairDown");
		Assert.True (Shown ("GarageCam"));
		Assert.False (Shown ("Controls") || Shown ("Main Camera"));
		Do ("wait 3.5");
		Assert.Equal (1f, HealthBar.CurHP, 2);
		// 20 points falling to 4 means 16 were charged for the repair.
		Assert.Equal (4, Saved ("Total_Points"));
		Assert.False (Shown ("Controls"));
		Do ("wait 2");
		Assert.True (Shown ("Controls") && Shown ("Main Camera"));
		Assert.False (Shown ("GarageCam") || Shown ("RepairButton"));
	}

	[Fact]
	public void Pause_StopsTimeAndSoundUntilResume ()
	{
		Start ("Scene1", Stop + "; wait 2; click Pause; wait 5", ("tutorial", 3));
		Assert.True (Shown ("PauseDialog"));
		Assert.Equal ((0f, 0f), (Time.timeScale, AudioListener.volume));
		Do ("click Resume; wait 0.1");
		Assert.False (Shown ("PauseDialog"));
		Assert.Equal ((1f, 1f), (Time.timeScale, AudioListener.volume));
		// While paused, the stub's deltaTime is 0.02 times a zero time scale, so paused frames add
		// nothing to the timer.
		Assert.Equal ("118", Text ("Time"));
	}

	[Fact]
	public void AfterTheLevel_RestartNextAndMainMenu ()
	{
		// Restart still shows GameComplete after 1.9 seconds and hides it by 2.1.
		Start ("Scene1", Win + "; click Later; click Restart; wait 1.9", ("tutorial", 3));
		Assert.False (Shown ("RateDialog"));
		Assert.True (Shown ("GameComplete"));
		Do ("wait 0.2");
		Assert.False (Shown ("GameComplete"));
		Assert.True (Shown ("Stop1"));

		Do (Win + "; click RateUs");
		Assert.False (Shown ("RateDialog"));
		Assert.Equal (3, Saved ("rateopened"));
		Do ("click Next; wait 2.1");
		Assert.Equal (1, Saved ("Selected_Level"));
		Assert.True (Shown ("Stop1"));
		Do (Win);
		Assert.False (Shown ("RateDialog"));

		Do ("click MainMenu");
		Assert.Equal ("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void HowToPlay_ShowsOneSecondInUntilTapped ()
	{
		// No tutorial value is saved here, and the dialog appears between 0.9 and 1.1 seconds in.
		Start ("Scene1", "wait 0.9");
		Assert.False (Shown ("HowTo"));
		Do ("wait 0.2");
		Assert.True (Shown ("HowTo"));
		Do ("click HowToPlay; click Restart; wait 3.5");
		Assert.False (Shown ("HowTo"));
	}

	[Fact]
	public void Reset_PutsTheBusBackOnItsWheelsForOnePress ()
	{
		Start ("Scene1", "", ("tutorial", 3));
		Transform bus = GameObject.Find ("Bus").transform;
		bus.eulerAngles = new Vector3 (30, 90, 15);
		// ResetDown zeroes x and z and keeps y at 90; after ResetUp, a later frame leaves a new
		// tilt alone.
		Do ("click ResetDown");
		Assert.Equal ((0f, 90f, 0f), (bus.eulerAngles.x, bus.eulerAngles.y, bus.eulerAngles.z));
		Do ("click ResetUp");
		bus.eulerAngles = new Vector3 (30, 90, 15);
		Do ("wait 0.1");
		Assert.Equal (30f, bus.eulerAngles.x);
	}

	[Fact]
	public void Colours_ConvertToAndFromHex ()
	{
		// The alpha of 255 is left out of the six-digit result.
		Assert.Equal ("FF8000", GameConstants.Color32ToHex (new Color32 (255, 128, 0, 255)));
		// The fourth byte, 80 in hex, is 128, giving alpha 128/255; with only six digits alpha is
		// 1.
		Color colour = GameConstants.hexToColor ("#FF800080");
		Assert.Equal ((1f, 128 / 255f, 0f, 128 / 255f), (colour.r, colour.g, colour.b, colour.a));
		Assert.Equal (1f, GameConstants.hexToColor ("0xFF8000").a);
	}

	[Fact]
	public void LevelFromExperience_Takes750APoint ()
	{
		LevelScript level = new GameObject ("Level").AddComponent<LevelScript> ();
		level.experience = 1499;
		// 1499 is just under twice 750 and gives level 1; 1500 gives level 2.
		Assert.Equal (1, level.Level);
		level.experience = 1500;
		Assert.Equal (2, level.Level);
	}

	[Fact]
	public void ScreenScaling_MapsThe800By480Layout ()
	{
		(Screen.width, Screen.height) = (1920, 1080);
		// 400 and 240 are the middle of the 800 by 480 layout, so they map to the middle of a 1920
		// by 1080 screen.
		Assert.Equal ((960f, 540f), (Utils.getX (400), Utils.getY (240)));
	}

	[Fact]
	public void WayPointStart_PutsItsObjectOnThePathsFirstChild ()
	{
		Start ("Scene1", "", ("tutorial", 3));
		// The built level puts WayPoint0 at (5, 0, 5).
		Assert.Equal (GameObject.Find ("WayPoint0").transform.position, GameObject.Find ("Traffic").transform.position);
	}
}
