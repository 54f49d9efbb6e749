/*
 * Builds in code the four scenes the host can load, in build order: Splash, MainMenu, then Scene1
 * and FreeMode. Scene1 and FreeMode share one level layout and differ only in whether stops,
 * passengers and a destination exist. Each builder creates objects through Make, which adds them
 * to Engine's object list, then adds components and assigns the fields the scripts read. A builder
 * runs only when Engine.Load calls it, and the new scripts get Start on the next Engine.Step,
 * after every field is wired.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the editor's scene files would hold, in build order: only the objects, names, tags,
/// components and wired fields that the scripts look up or use.
/// </summary>
public static class Scenes
{
	public static void Register ()
	{
		// Clearing lets Register run before every start without duplicating entries, so indices 0
		// to 3 stay Splash, MainMenu, Scene1 and FreeMode for loads by index.
		Engine.scenes.Clear ();
		Engine.scenes.Add (new ("Splash", () => Make ("Splash").AddComponent<Splash> ()));
		Engine.scenes.Add (new ("MainMenu", MainMenu));
		Engine.scenes.Add (new ("Scene1", () => Level (true)));
		Engine.scenes.Add (new ("FreeMode", () => Level (false)));
	}

	/// <summary>
	/// AddComponent runs OnEnable only when the object is active in the hierarchy at that moment,
	/// so a component added after Make on an inactive object gets no OnEnable. Every object starts
	/// at the world origin, and SetParent keeps that world position.
	/// </summary>
	static GameObject Make (string name, Transform parent = null, bool active = true, string tag = "Untagged")
	{
		GameObject made = new GameObject (name) { tag = tag };
		made.transform.SetParent (parent);
		made.SetActive (active);
		return made;
	}

	static Text Label (string name, Transform parent)
	{
		return Make (name, parent).AddComponent<Text> ();
	}

	static GameObject Trigger (string name, string tag, Transform parent = null)
	{
		GameObject trigger = Make (name, parent, tag: tag);
		trigger.AddComponent<Collider> ();
		return trigger;
	}

	static void MainMenu ()
	{
		// Spin is added before its fields are assigned, so any OnEnable it has sees them unset;
		// its Start runs on the first frame, after the whole menu is wired.
		Spin spin = Make ("Menu").AddComponent<Spin> ();
		spin.audio = spin.gameObject.AddComponent<AudioSource> ();
		spin.BusSelectionCanvas = Make ("BusSelectionCanvas");
		spin.BusSelectionCanvas.AddComponent<Animator> ();
		spin.ColorSelectionCanvas = Make ("ColorSelectionCanvas", active: false);
		spin.LevelSelectionCanvas = Make ("LevelSelectionCanvas", active: false);
		spin.LevelSelectionCanvas.AddComponent<Animator> ();
		spin.ModeSelectionCanvas = Make ("ModeSelectionCanvas", active: false);
		spin.DayNightSelectionCanvas = Make ("DayNightSelectionCanvas", active: false);
		// The dialog is inactive inside the DayNight canvas, so it stays hidden until both are
		// active.
		spin.commingSoonDLg = Make ("commingSoonDLg", spin.DayNightSelectionCanvas.transform, false);

		Transform menu = spin.BusSelectionCanvas.transform;
		// The buses are inactive roots, while each Specs panel lives under BusSelectionCanvas. The
		// prices pair with Bus1 to Bus5 by index, so Bus2 costs 100.
		spin.Buses = Enumerable.Range (1, 5).Select (i => Make ("Bus" + i, active: false)).ToArray ();
		spin.busSpecs = Enumerable.Range (1, 5).Select (i => Make ("Specs" + i, menu, false)).ToArray ();
		spin.Price = new [] { 0, 100, 200, 300, 400 };
		spin.buttons = new [] { Make ("CustomizeButton", menu), Make ("PlayButton", menu) };
		spin.Lock = Make ("Lock", menu);
		spin.UHave = Label ("UHave", menu);
		spin.price = Label ("Price", menu);
		spin.ButtonLeft = Make ("ButtonLeft", menu);
		spin.ButtonRight = Make ("ButtonRight", menu);
		spin.UnlockRequest = Make ("UnlockRequest", menu, false);
		spin.NtEnghCash = Make ("NtEnghCash", menu, false);
	}

	/// <summary>
	/// Every dialog gets its own Passeng and Earning labels. Lookups by name see only active
	/// objects, so the labels found are those of the dialog currently shown.
	/// </summary>
	static GameObject Dialog (string name, Transform parent)
	{
		GameObject dialog = Make (name, parent, false);
		Label ("Passeng", dialog.transform);
		Label ("Earning", dialog.transform);
		return dialog;
	}

	static void Level (bool stops)
	{
		GameObject canvas = Make ("Canvas");
		// With a Canvas component, the host's show prints this canvas as hidden whenever that
		// component is disabled.
		canvas.AddComponent<Canvas> ();
		Transform ui = canvas.transform;
		Label ("money", ui);
		Make ("PauseButton", ui);
		Make ("Controls", ui);
		Make ("HBar", ui);
		Make ("ParkingImage", ui).AddComponent<CircularProgress> ();
		for (int i = 0; i < 5; i++)
			Make ("PassengerIcon" + i, ui, tag: "Passek");

		GameObject manager = Make ("GameManager");
		manager.AddComponent<GameConstants> ();
		GameCompleteScript game = manager.AddComponent<GameCompleteScript> ();
		game.bgAudio = manager.AddComponent<AudioSource> ();
		game.repairButton = Make ("RepairButton", ui, false);
		game.timer = Make ("Timer", ui);
		game.GamePlayTime = Label ("Time", game.timer.transform);
		game.passengers = Label ("PassengerCount", ui);
		game.GameComplete = Dialog ("GameComplete", ui);
		game.nextButon = Make ("NextButton", game.GameComplete.transform);
		game.restartButton = Make ("RestartButton", game.GameComplete.transform, false);
		game.GameFail_Dialog = Dialog ("GameFail", ui);
		game.TimeUp_Dialog = Dialog ("TimeUp", ui);
		game.HitPerson_Dialog = Dialog ("HitPerson", ui);
		game.RateDialog = Make ("RateDialog", ui, false);
		game.HowTo = Make ("HowTo", ui, false);
		game.pause = Make ("PauseDialog", ui, false);
		game.InsuficientMoney = Make ("InsuficientMoney", ui, false);
		game.UnlockedBus = Make ("UnlockedBus", ui, false);

		game.rot = Make ("Main Camera").AddComponent<Rotation> ();
		Make ("GarageCam");
		Make ("MapCamera");
		Make ("AnimatedCamera");
		Make ("shutter").AddComponent<AudioSource> ();
		Make ("GarageDoor").AddComponent<Animator> ();
		Trigger ("GarageParking", "GarageParking");
		Trigger ("Water", "Water");
		Transform spawn = Make ("SpawnPoint").transform;
		// Spawn0 to Spawn20 sit 10 apart on x, so Spawn2 is at x 20.
		for (int i = 0; i < 21; i++)
			Make ("Spawn" + i, spawn).transform.position = new Vector3 (10 * i, 0, 0);

		// This is the level's only GamePlay object, which is how the host finds the bus.
		GameObject bus = Make ("Bus");
		bus.AddComponent<Rigidbody> ();
		bus.AddComponent<GamePlay> ();
		bus.AddComponent<HealthBar> ();
		Make ("Bus_Fire", bus.transform);
		Make ("Bus_Smoke", bus.transform);
		Make ("PassengerParent", bus.transform);

		Transform path = Make ("Path").transform;
		for (int i = 0; i < 3; i++)
			Make ("WayPoint" + i, path).transform.position = new Vector3 (5, 0, 20 * i + 5);
		Make ("Traffic").AddComponent<WayPointInstantiate> ().Path = path;

		if (stops) {
			Transform stand = Make ("Stand").transform;
			for (int s = 0; s < 2; s++) {
				Transform stop = Make ("Stop" + (s + 1), stand).transform;
				// Stop1 is at (50, 0, 50) and Stop2 at (150, 0, 50). The children made under a
				// stop keep their world origin, since Make parents them before any position is
				// set: Stop2's Parking gets local position (-150, 0, -50).
				stop.position = new Vector3 (100 * s + 50, 0, 50);
				Trigger ("Parking", "Parking", stop);
				Transform group = Make ("Passengers", stop).transform;
				for (int p = 0; p < 2; p++) {
					// Passengers are numbered 1 and 2 at Stop1, 3 and 4 at Stop2. All share the
					// tag Passengers, so a touch of that tag hits the first one still active.
					GameObject man = Trigger ("Passenger" + (2 * s + p + 1), "Passengers", group);
					man.AddComponent<Animation> ();
					// The group sits at the world origin, so each passenger's world position is
					// (3, 0, 0) or (3, 0, 1).
					man.transform.localPosition = new Vector3 (3, 0, p);
				}
			}
			Make ("Target").transform.position = new Vector3 (300, 0, 60);
			Trigger ("DestinationParking", "DestinationParking", Make ("Destination").transform);
			Make ("Neon Parking Path");
		}
	}
}
