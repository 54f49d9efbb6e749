/*
 * Each test starts a scene with chosen saved values, plays typed commands, then checks which
 * objects are shown, their text or the saved values; the ("tutorial", 3) entry goes into every
 * start.
 */
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests
{
	[Fact]
	public void Parking_CountStartsAgainWhenTheBusLeavesOrMoves ()
	{
		Start ("Scene1", "enter Parking; stay Parking 2; exit Parking; enter Parking; stay Parking 2", ("tutorial", 3));
		Assert.False (Shown ("AnimatedCamera"));

		GameObject bus = GameObject.Find ("Bus");
		Collider parking = GameObject.Find ("Parking").GetComponent<Collider> ();
		// One physics step with the bus moving at 1.5 along x while still inside Parking, so the
		// count restarts.
		Engine.Step (() => {
			bus.GetComponent<Rigidbody> ().velocity = new Vector3 (1.5f, 0, 0);
			bus.SendMessage ("OnTriggerStay", parking);
		});
		Do ("stay Parking 2");
		Assert.False (Shown ("AnimatedCamera"));
		Do ("stay Parking 1.1");
		Assert.True (Shown ("AnimatedCamera"));
	}

	[Theory]
	[InlineData ("hit 34", "GameFail")]
	[InlineData ("enter Passengers", "HitPerson")]
	public void Failure_HealthComesBeforeHitPassengerBeforeTimeUp (string commands, string dialog)
	{
		Start ("Scene1", "", ("tutorial", 3));
		GameConstants.TimeUp = true;
		// HitPassenger is set only in the "GameFail" case, so running out of health must win even
		// over a hit passenger.
		GameConstants.HitPassenger = dialog == "GameFail";
		Do (commands);
		Assert.True (Shown (dialog));
		Assert.False (Shown ("TimeUp"));
	}

	[Theory]
	[InlineData ("Scene1", 3, 0, 0.9f)]
	[InlineData ("FreeMode", 2, 2, 1f)]
	public void Repair_IsFreeInFreeModeElseStopsWhenThePointsRunOut (string scene, int points, int pointsAfter, float health)
	{
		// Scene1 with 3 points ends at 0 points and 0.9 health, while FreeMode keeps both points
		// and reaches full health.
		Start (scene, "hit 4; enter GarageParking; click RepairDown; wait 4", ("Total_Points", points), ("tutorial", 3));
		Assert.Equal (pointsAfter, Saved ("Total_Points"));
		Assert.Equal (health, HealthBar.CurHP, 2);
		Do ("wait 2");
		Assert.True (Shown ("Controls"));
	}

	[Fact]
	public void LastLevel_OffersOnlyRestart ()
	{
		Start ("Scene1", Win, ("Selected_Level", 20), ("tutorial", 3));
		Assert.True (Shown ("RestartButton"));
		Assert.False (Shown ("NextButton"));
	}

	[Fact]
	public void Dialogs_LikeKeepsRatingAwayAndUnlockOkCloses ()
	{
		Start ("Scene1", Win + "; click FBLike", ("tutorial", 3));
		Assert.Equal (3, Saved ("rateopened"));
		// GameObject.Find skips inactive objects, so the hidden dialog is looked up in
		// Engine.objects.
		GameObject unlocked = Engine.objects.Find (o => o.name == "UnlockedBus");
		unlocked.SetActive (true);
		Do ("click UnLockOk");
		Assert.False (unlocked.activeSelf);
	}
}
