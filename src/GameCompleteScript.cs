/*
 * Runs the gameplay HUD and the end-of-level flow. Each fixed step it updates the elapsed-time
 * text, the passenger count and the countdown, and it drives garage repairs. Once GameConstants
 * reports the game is over, it shows a single success or failure screen. It shares state with
 * GamePlay and HealthBar through GameConstants statics and HealthBar.CurHP. Button handlers pause,
 * resume, restart, advance levels and start repairs, while points, unlocked levels, tutorial and
 * rating state persist in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameCompleteScript : MonoBehaviour {
	public bool addFlag = true;
	public GameObject RateDialog, HowTo, nextButon, restartButton, GameComplete, GameFail_Dialog, TimeUp_Dialog, HitPerson_Dialog, InsuficientMoney, passengerCount, pause, Door,controls,pauseButton,MapCam,repairButton,GarageCam,mainCam;

		
	public bool gamecompleted,gameFail,TimeUp,HitPerson,HealthOver,Repair;
	/// <summary>
	/// Keeps the end screen to a single showing per scene load, even though GameIsOver stays true
	/// on every later step.
	/// </summary>
	bool once = true;
	/// <summary>
	/// Lets a held reset press set GameConstants.reset once, until ResetUp re-arms it.
	/// </summary>
	bool once1 = true;

	public Text Earning, time;
	/// <summary>
	/// Elapsed seconds of physics time. It stops growing while Time.timeScale is 0, because
	/// FixedUpdate is not called then.
	/// </summary>
	float tim = 0;
	/// <summary>
	/// Counts repair steps so that money is deducted on every fourth one.
	/// </summary>
	int incre=0;
	public Text GamePlayTime;
	public Text passengers;
	string TotalTimeSpent = "00:00";
	public Text totalTimeSpent;
	public int TotalTime=0;

	public AudioListener listen;
	public Rotation rot;
	public GameObject UnlockedBus,timer;

	public int totalTime = 0;
	// Use this for initialization
	void Start ()
	{
		// Copies the inspector values into the shared statics, which otherwise keep whatever the
		// previous scene left in them.
		GameConstants.GameIsOver = gamecompleted;
		GameConstants.GameFail = gameFail;
		GameConstants.HitPassenger = HitPerson;
		GameConstants.TimeUp = TimeUp;
		GameConstants.HealthOver = HealthOver;
		timer.SetActive (false);

		shutter = GameObject.Find ("shutter").GetComponent<AudioSource> ();

		Door = GameObject.Find ("GarageDoor");

		mainCam = GameObject.Find ("Main Camera");
		GarageCam = GameObject.Find ("GarageCam");
		GarageCam.SetActive (false);

		Earning = GameObject.Find ("money").GetComponent<Text> ();
		Earning.text = PlayerPrefs.GetInt ("Total_Points").ToString ();

		// Next_Wait does not advance past level 20, so from there only restart is offered.
		if (PlayerPrefs.GetInt ("Selected_Level") >= 20) {
			restartButton.SetActive (true);
			Destroy (nextButon);
		}

		// The how-to panel keeps appearing until HowToPlay stores 3 under "tutorial".
		if (PlayerPrefs.GetInt ("tutorial") < 2) {
			StartCoroutine ("Begin");
		} 

		pauseButton = GameObject.Find ("PauseButton");
		controls=GameObject.Find("Controls");
		MapCam=GameObject.Find("MapCamera");
	}

	public AudioSource bgAudio,shutter;


	void FixedUpdate ()
	{
		tim += Time.deltaTime;

		// Example: tim = 125.4 gives minutes "02" and seconds "05", so the text reads "02:05".
		string minutes = Mathf.Floor (tim / 60).ToString ("00");
		string seconds = Mathf.Floor (tim % 60).ToString ("00");

		TotalTimeSpent = string.Format ("{0:00}:{1:00}", minutes, seconds);
		Debug.Log (TotalTimeSpent);

		// A repair adds 0.1 health per second of fixed time, so going from 0.5 to full takes about
		// 5 seconds.
		if (Repair == true && HealthBar.CurHP<1f) {
			HealthBar.CurHP+=Time.deltaTime*0.1f;
			incre++;
			// Charges on steps 1, 5, 9 and so on, one point per four steps.
			if(incre%4==1) {
				CutMoney();
			}
			// Full health ends the repair: the door opens, and wait2 hands back cameras and
			// controls 2 seconds later.
			if(HealthBar.CurHP>=1f) {
				Repair=false;
				Door.GetComponent<Animator>().SetBool("Closing",false);
				shutter.Play();
				StartCoroutine("wait2");
			}
		}

		// The repair button shows only while the bus is inside the garage trigger and below 90%
		// health.
		if(GameConstants.InGarage == true && HealthBar.CurHP<0.9f) {
			repairButton.SetActive(true);
		}
		else {
			repairButton.SetActive(false);
		}

		passengers.text = GameConstants.TotalPassengers.ToString ();
		// After the first stop is completed the countdown appears; GamePlay's countdown writes
		// GameConstants.time each second.
		if (GameConstants.pickedPassenger == true) {
			timer.SetActive (true);
			GamePlayTime.text=TotalTime.ToString();
			TotalTime=GameConstants.time;
		}

		if (GameConstants.GameIsOver == true && once == true) {
			once = false;
			if (GameConstants.GameFail == false) {
				GameSuccess ();
			} else {
				GameFail_Method ();
			}
		}


	}

	/// <summary>
	/// Freezes the game and opens the first matching failure dialog, checked in this order: health
	/// over, hit passenger, time up. Reported earnings are 0.
	/// </summary>
	void GameFail_Method ()
	{
		AdMediator.showInterstitial();
		bgAudio.enabled = false;
		MapCam.SetActive(false);
		Debug.Log ("GameFail");
		pauseButton.SetActive(false);
		controls.SetActive (false);
		rot.enabled = false;
		MapCam.SetActive(false);

		if (GameConstants.HealthOver == true) {
			GameFail_Dialog.SetActive (true);
		} else if (GameConstants.HitPassenger == true) {
			HitPerson_Dialog.SetActive(true);
		} else if(GameConstants.TimeUp == true)
		{
			TimeUp_Dialog.SetActive(true);
		}
		Time.timeScale = 0;

		// The result texts are looked up only now, because GameObject.Find skips inactive objects
		// and they sit in dialogs that were just activated.
		totalTimeSpent = GameObject.Find ("Passeng").GetComponent<Text> ();
		totalTimeSpent.text = TotalTimeSpent;

		Earning = GameObject.Find ("Earning").GetComponent<Text> ();
		Earning.text = "0";
	}

	void GameSuccess ()
	{
		AdMediator.showInterstitial();
		bgAudio.enabled = false;
		// While "rateopened" is below 3, the rate dialog appears and Begin1 freezes time 1.5
		// seconds later; otherwise time freezes at once.
		if (PlayerPrefs.GetInt ("rateopened") < 3) {
			RateDialog.SetActive (true);
			StartCoroutine ("Begin1");
		} else {
			Time.timeScale = 0f;
		}
		rot.enabled = false;

		MapCam.SetActive(false);
		pauseButton.SetActive(false);
		controls.SetActive (false);
		// Only finishing the highest unlocked level unlocks the next one; replaying an earlier
		// level changes nothing.
		if (PlayerPrefs.GetInt ("Selected_Level") == PlayerPrefs.GetInt ("UnlockedLevels")) {
			PlayerPrefs.SetInt ("UnlockedLevels", PlayerPrefs.GetInt ("UnlockedLevels") + 1);
		}

		GameComplete.SetActive (true);
		totalTimeSpent = GameObject.Find ("Passeng").GetComponent<Text> ();
		totalTimeSpent.text = TotalTimeSpent;

		Earning = GameObject.Find ("Earning").GetComponent<Text> ();
		// Matches the 150 points that GamePlay.GameEnd adds to Total_Points.
		Earning.text = "150";
	}

	/// <summary>
	/// The muted volume and frozen time last until Resume or a handler that leaves the scene sets
	/// both back to 1.
	/// </summary>
	public void Pause ()
	{
		AdMediator.showInterstitial();
		rot.enabled = false;
		MapCam.SetActive(false);
		AudioListener.volume = 0f;
		pauseButton.SetActive (false);
		Time.timeScale = 0f;
		controls.SetActive (false);
		pause.SetActive (true);
	}

	public void Resume ()
	{
		pauseButton.SetActive (true);
		rot.enabled = true;
		MapCam.SetActive(true);
		AudioListener.volume = 1f;
		Time.timeScale = 1f;
		controls.SetActive (true);
		pause.SetActive (false);
	}

	public void Next ()
	{
		// NewCB moves from 1 to 2 and is otherwise left alone.
		if (PlayerPrefs.GetInt ("NewCB") == 1) {
			PlayerPrefs.SetInt ("NewCB", 2);
		}
		// Next_Wait's WaitForSeconds runs on scaled time, so it would never finish while timeScale
		// is still 0.
		Time.timeScale = 1f;
		LoadingScreen46.show ();
		StartCoroutine ("Next_Wait");
	}

	public void Restart ()
	{
		
		LoadingScreen46.show ();
		
		// Time has to run again before Restart_Wait's scaled 2-second wait can end.
		Time.timeScale = 1f;
		StartCoroutine ("Restart_Wait");
	}

	public void MainMenu ()
	{
		Time.timeScale = 1f;
		LoadingScreen46.show ();
		AudioListener.volume = 1f;
		// Loads the menu at once, with time and volume restored in case Pause or an end screen
		// left them at 0.
		Application.LoadLevel ("MainMenu");
	}

	public void FBLike ()
	{
		PlayerPrefs.SetInt ("rateopened", 3);
		Application.OpenURL ("https://www.facebook.com/examplegamestudio");
	}

	public void RateUs ()
	{
		RateDialog.SetActive (false);
		// Storing 3 in "rateopened" keeps GameSuccess from offering the rate dialog again.
		PlayerPrefs.SetInt ("rateopened", 3);
		Application.OpenURL ("https://play.google.com/store/apps/details?id=APP_ID_PLACEHOLDER");

	}

	public void Later ()
	{
		RateDialog.SetActive (false);
	}

	public void ResetDown ()
	{
		// While reset is true, GamePlay sets the bus upright on each fixed step.
		if (once1 == true) {
			GameConstants.reset = true;
			once1 = false;
		}
	}

	public void ResetUp ()
	{
		GameConstants.reset = false;
		once1 = true;
	}

	IEnumerator Begin ()
	{
		yield return new WaitForSeconds (1f);
		rot.enabled = false;
		HowTo.SetActive (true);
	}

	/// <summary>
	/// The wait runs on scaled time, so the freeze comes after it. This lets the rate dialog appear
	/// before the game stops.
	/// </summary>
	IEnumerator Begin1 ()
	{
		yield return new WaitForSeconds (1.5f);
		Time.timeScale = 0f;
	}

	public void UnLockOk ()
	{
		UnlockedBus.SetActive (false);
	}

	public void RepairDown ()
	{
		// Starts a repair only when none is running and more than 1 point is held. The door closes
		// and the garage camera takes over, and after 2 seconds wait sets Repair so FixedUpdate
		// starts healing. Otherwise controls are disabled and the insufficient-money panel opens.
		if (Repair == false && PlayerPrefs.GetInt ("Total_Points") > 1) {
			Door.GetComponent<Animator>().SetBool("Closing",true);
			shutter.Play();
			GarageCam.SetActive(true);
			controls.SetActive (false);
			mainCam.SetActive (false);
			MapCam.SetActive (false);
			pauseButton.SetActive (false);
			StartCoroutine ("wait");
		} else {
			controls.SetActive (false);
			rot.enabled = false;
			InsuficientMoney.SetActive (true);
		}
	}

	public void RepairUp ()
	{
	}

	public void HowToPlay ()
	{
		
		HowTo.SetActive (false);
		rot.enabled = true;
		PlayerPrefs.SetInt ("tutorial", 3);
	}

	public void UnlockedOk ()
	{
	}



	IEnumerator wait ()
	{
		yield return new WaitForSeconds (2);
		// Repairing makes GamePlay hold the bus at its parking spot.
		GameConstants.Repairing = true;
		Repair = true;
		GameConstants.Repair = Repair;
	}

	void CutMoney ()
	{
		// Outside FreeMode each call takes one point. Reaching 0 points ends the repair early,
		// just as full health does. Example: with 3 points, the third charge leaves 0 and opens
		// the door.
		if (Application.loadedLevelName != "FreeMode") {
			PlayerPrefs.SetInt ("Total_Points", PlayerPrefs.GetInt ("Total_Points") - 1);
			Earning.text = PlayerPrefs.GetInt ("Total_Points").ToString ();
			if (PlayerPrefs.GetInt ("Total_Points") <= 0) {
				Repair = false;
				Door.GetComponent<Animator>().SetBool("Closing",false);
				shutter.Play();
				StartCoroutine ("wait2");
			}
		}
	}

	/// <summary>
	/// Gives the door 2 seconds to open, then restores cameras, controls and the pause button, and
	/// clears Repairing so GamePlay releases the bus.
	/// </summary>
	IEnumerator wait2 ()
	{
		yield return new WaitForSeconds (2);
		GarageCam.SetActive(false);
		controls.SetActive (true);
		mainCam.SetActive (true);
		MapCam.SetActive(true);
		pauseButton.SetActive (true);
		GameConstants.Repairing = false;
		GameConstants.Repair = Repair;
	}

	public void InsufficientMoney_OK ()
	{
		controls.SetActive (true);
		rot.enabled = true;
		InsuficientMoney.SetActive (false);
	}

	IEnumerator Restart_Wait ()
	{
		yield return new WaitForSeconds (2f);
		Time.timeScale = 1f;
		AudioListener.volume = 1f;
		// Statics survive scene loads, so the game-over flags are cleared before reloading.
		GameConstants.GameIsOver = false;
		GameConstants.GameFail = false;
		Application.LoadLevel (Application.loadedLevel);
	}

	IEnumerator Next_Wait ()
	{
		yield return new WaitForSeconds (2f);
		AudioListener.volume = 1f;
		GameConstants.GameIsOver = false;
		GameConstants.GameFail = false;
		// Advances Selected_Level and reloads the same scene, where GamePlay uses the new index to
		// pick its spawn point.
		if (PlayerPrefs.GetInt ("Selected_Level") < 20) {
			
			PlayerPrefs.SetInt ("Selected_Level", PlayerPrefs.GetInt ("Selected_Level") + 1);
			Application.LoadLevel (Application.loadedLevel);
		}
	}


}
