/*
 * Drives the bus through a level. The bus starts at a spawn point chosen by the selected level,
 * and trigger callbacks detect parking at stops, boarding passengers, parking at the destination
 * and unloading. Standing still in a parking trigger fills a counter; once it passes 3, the bus is
 * pinned while FixedUpdate walks the passengers. Finishing a stop adds 120 seconds to the
 * countdown and reveals the next stop or the destination. Outcomes go out as GameConstants flags
 * that GameCompleteScript acts on.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Vehicles.Car;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.ImageEffects;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public class GamePlay : MonoBehaviour
{
	

	/// <summary>
	/// True while boarding or unloading; keeps the bus pinned and the passengers walking.
	/// </summary>
	bool parke;
	/// <summary>
	/// Parking progress, filled in OnTriggerStay and cleared when the bus moves, enters a trigger
	/// or leaves one.
	/// </summary>
	float t;
	/// <summary>
	/// Index into BusStops of the stop being served.
	/// </summary>
	int StopNum;

	void Start ()
	{
		
		// Clears shared statics left over from a previous scene.
		GameConstants.GameIsOver = false;
		GameConstants.GameFail = false;
		GameConstants.pickedPassenger = false;
		GameConstants.TotalPassengers = 0;
		timerStarted = false;
		cont = GameObject.Find ("Canvas").GetComponent<Canvas> ();

		// Passenger icons start hidden; boarding reveals them.
		passek = GameObject.FindGameObjectsWithTag ("Passek");
		for (int i = 0; i < passek.Length; i++) {
			passek [i].SetActive (false);
		}

		SpawnPoint = GameObject.Find ("SpawnPoint").transform;
		// SpawnPoint needs a child at every level index, because Selected_Level selects it.
		this.gameObject.transform.position = SpawnPoint.GetChild (PlayerPrefs.GetInt ("Selected_Level")).position;
		this.gameObject.transform.eulerAngles = SpawnPoint.GetChild (PlayerPrefs.GetInt ("Selected_Level")).eulerAngles;
		Stand = GameObject.Find ("Stand");
		// Only Scene1 sets up stops: every child of Stand is hidden except the first.
		if (Application.loadedLevelName == "Scene1") {
			BusStopsNum = Stand.transform.childCount;

			Target = GameObject.Find ("Target");
			Destination = GameObject.Find ("Destination");
			Destination.SetActive (false);
		
	

			GameConstants.targetEmpty = false;
		
		
			GameConstants.Target = GameObject.Find ("Neon Parking Path").transform;
			PassengerParent = GameObject.Find ("PassengerParent").transform;
		
			BusStops = new GameObject[BusStopsNum]; 
		
			for (int i = 0; i < BusStopsNum; i++) {
			
				BusStops [i] = Stand.transform.GetChild (i).gameObject;
				BusStops [i].SetActive (false);
			}
		
			StopNum = 0;
			BusStop = Stand.transform.GetChild (StopNum).gameObject;
			BusStop.SetActive (true);
		}
		AnimCam = GameObject.Find ("AnimatedCamera");
		AnimCam.SetActive (false);
		MainCam = GameObject.Find ("Main Camera");
		ParkingImage = GameObject.Find ("ParkingImage");
		ParkingImage.SetActive (false);
	}

	public int TotalPassengers;
	/// <summary>
	/// Once set at a stop, passengers touching the bus board instead of counting as hits.
	/// </summary>
	private bool Parked;
	public GameObject Stand, Destination;
	public GameObject BusStop, Controls, Passenger, ParkingImage, Target, MainCam, AnimCam;
	private Transform MoveTo;
	public Transform SpawnPoint;
	private GameObject[] TotalPass;
	public GameObject[] BusStops;

	public GameObject[] passengers, passek;
	public int BusStopsNum;
	public Transform PassengerParent;
	private Animation anim;
	private float step;
	private int children;
	private bool timerStarted;
	public Canvas cont;
	int conchild;
	public GameObject white, Red;
	/// <summary>
	/// Countdown in seconds; each completed stop adds 120.
	/// </summary>
	public int totalTime=0;
	Transform currentParking;
	void FixedUpdate ()
	{
		step = 1f * Time.deltaTime; 
		// A reset puts the bus back on its wheels where it stands, keeping its heading.
		if (GameConstants.reset) {
			transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
		}
	    
		// While parked or under repair, Jump is held at 1, throttle at 0, and the bus is pinned to
		// the spot's x and z. Active passengers play "walk" and move toward MoveTo at one unit per
		// second.
		if (parke || GameConstants.Repairing) {
			CrossPlatformInputManager.SetAxis ("Jump", 1f);
			CrossPlatformInputManager.SetAxis ("Vertical", 0f);
			transform.position = new Vector3 (currentParking.position.x, transform.position.y, currentParking.position.z);
			for (int i = 0; i < passengers.Length; i++) {
				if (passengers [i].activeSelf == true) {
				
					anim = passengers [i].GetComponent<Animation> ();
					if (!anim ["walk"].enabled) {
						passengers [i].GetComponent<Animation> ().CrossFade ("walk");
					}
					passengers [i].transform.position = Vector3.MoveTowards (passengers [i].transform.position, MoveTo.position, step);
				}
			}
		}
	}

	void OnTriggerEnter (Collider other)
	{

		Debug.Log (other.gameObject.name + "    " + other.gameObject.tag);
		// Every trigger entry restarts parking progress.
		t = 0;
		ParkingImage.SetActive (false);

		if (other.gameObject.tag == "GarageParking") {
			currentParking = other.gameObject.transform;
			GameConstants.InGarage = true;
		}

		// At the destination, the boarded passengers under PassengerParent become the list
		// FixedUpdate moves, and their icons are hidden.
		if (other.gameObject.tag == "DestinationParking") {
			children = PassengerParent.transform.childCount;
			passengers = new GameObject[children]; 
		
			for (int i = 0; i < children; i++) {
			
				passengers [i] = PassengerParent.transform.GetChild (i).gameObject;
				passek [i].SetActive (false);
			}
		}

		// At a stop, the waiting passengers under "Passengers" are collected; children then counts
		// down as they board.
		if (other.gameObject.tag == "Parking") {
			Passenger = GameObject.Find ("Passengers");
			children = Passenger.transform.childCount;
			passengers = new GameObject[children]; 
		
			for (int i = 0; i < children; i++) {
			
				passengers [i] = Passenger.transform.GetChild (i).gameObject;
			}
		}

		if (other.gameObject.tag == "Water") {
			GameConstants.targetEmpty = true;
			GameConstants.HealthOver = true;
			GameConstants.GameIsOver = true;
			GameConstants.GameFail = true;
		}

		// Touching a passenger before parking fails the game.
		if (other.gameObject.tag == "Passengers" && !Parked) {
			GameConstants.HitPassenger= true;
			GameConstants.GameIsOver = true;
			GameConstants.GameFail = true;
		}
		// A boarded passenger is hidden and moved under PassengerParent at its origin, ready to be
		// unloaded later.
		if (other.gameObject.tag == "Passengers" && Parked) {
			other.gameObject.SetActive (false);
			other.transform.SetParent (PassengerParent);
			other.transform.localPosition=Vector3.zero;
			TotalPassengers++;
			if (passek.Length >TotalPassengers) {
				passek [TotalPassengers].SetActive (true);
			}
			GameConstants.TotalPassengers++;

			children -= 1;
			if (children < 1) {
				AnimCam.SetActive (false);
				MainCam.SetActive (true);
				Debug.Log ("DoneParking");
				// Only the first completed stop starts the countdown; timerStarted blocks a second
				// coroutine.
				if (GameConstants.pickedPassenger == false) {
					GameConstants.pickedPassenger = true;
					if (timerStarted == false) {
						StartCoroutine ("NumberDecrementer");
					}
				}
				// Example: the first stop gives 120 seconds; finishing the second with 30 seconds
				// left gives 150.
				totalTime = totalTime + 120;
				GameConstants.pickedPassenger = true;
				cont.enabled = true;
				CrossPlatformInputManager.SetAxis ("Jump", 0f);
				parke = false;
				GetComponent<Rigidbody> ().velocity+=transform.up*0.5f;
				CrossPlatformInputManager.SetAxis ("Jump", 0f);
				GameConstants.targetEmpty = true;
				Destroy (BusStops [StopNum].gameObject);
			
				// Destroy takes effect at the end of the frame, so the served stop is still
				// Stand's child 0 here. childCount still includes it, and GetChild(1) is the next
				// stop. Example: with 3 stops left the count is 3 and child 1 is shown. At the
				// last stop the count is 1, so the destination appears instead.
				BusStopsNum = Stand.transform.childCount;
				Debug.Log ("BusStopsNum " + BusStopsNum+ "StopNum "+StopNum);
				if (BusStopsNum > 1) {
					StopNum = StopNum + 1;
					BusStop = Stand.transform.GetChild (1).gameObject;
					BusStop.SetActive (true);
					Parked = false;
					GameConstants.targetEmpty = true;
					GameConstants.Target = GameObject.Find ("Neon Parking Path").transform;
					GameConstants.targetEmpty = false;
				} else {
					Destination.SetActive (true);
					GameConstants.targetEmpty = true;
					GameConstants.Target = GameObject.Find ("Neon Parking Path").transform;
					GameConstants.targetEmpty = false;
				}
			}
		}

	}

	void OnTriggerStay (Collider other)
	{
		
		Debug.Log (other.gameObject.name + "    " + other.gameObject.tag);
		if (other.gameObject.tag == "Parking") {
			
			// Progress grows by CircularProgress per call only while speed is at most 1 and the
			// body is not kinematic; anything faster resets it. Past 3, the bus snaps onto the
			// spot, the stop trigger is switched off, the canvas hides and the waiting passengers
			// turn toward PassengerParent.
			if (GetComponent<Rigidbody> ().velocity.magnitude <= 1f && GetComponent<Rigidbody> ().isKinematic == false) {
				ParkingImage.SetActive (true);
				t = t + GameConstants.CircularProgress;
				Debug.Log (t);
				if (t > 3f) {
					Parked = true;
					GameConstants.pickedPassenger = false;
					currentParking = other.gameObject.transform;
					parke = true;
					AnimCam.SetActive (true);
					MainCam.SetActive (false);
					transform.position = other.transform.position;
					other.gameObject.SetActive (false);

					ParkingImage.SetActive (false);
					t = 0;
					cont.enabled = false;
					MoveTo = PassengerParent.gameObject.transform;
					for (int i = 0; i < passengers.Length; i++) {
						passengers [i].transform.LookAt (MoveTo);
					}
				}
			} else {
				
				ParkingImage.SetActive (false);
				t = 0;
			}
		}

		if (other.gameObject.tag == "DestinationParking") {
			t = t + GameConstants.CircularProgress;
			if (GetComponent<Rigidbody> ().velocity.magnitude <= 1f && GetComponent<Rigidbody> ().isKinematic == false) {
				ParkingImage.SetActive (true);

				// The countdown stops, and the bus turns kinematic so it stays put while
				// SpawnPassengers releases passengers toward Target.
				if (t > 3f) {
					Parked = true;
					GameConstants.pickedPassenger = false;
					currentParking = other.gameObject.transform;
					StopCoroutine("NumberDecrementer");
					parke = true;
					AnimCam.SetActive (true);
					MainCam.SetActive (false);
					transform.position = other.transform.position;
					other.gameObject.SetActive (false);

					ParkingImage.SetActive (false);
					t = 0;
					CrossPlatformInputManager.SetAxis ("Jump", 1f);
					GetComponent<Rigidbody> ().isKinematic = true;
					cont.enabled = false;

					MoveTo = Target.transform;
					StartCoroutine ("SpawnPassengers");
				}
			} else {
				
				ParkingImage.SetActive (false);
				t = 0;
			}
		}
	}

	/// <summary>
	/// Leaving any trigger cancels progress and Parked, so a passenger touched afterwards counts as
	/// a hit.
	/// </summary>
	void OnTriggerExit (Collider other)
	{
		Debug.Log ("Exited");
		ParkingImage.SetActive (false);
		Parked = false;
		t = 0;
		if (other.gameObject.tag == "GarageParking") {
			GameConstants.InGarage = false;
		}
	}

	/// <summary>
	/// Turns every boarded passenger toward MoveTo, then activates them from last to first at one
	/// per 1.5 seconds, and FixedUpdate walks them away. When the count reaches 0, GameEnd records
	/// the win. Example: 3 passengers take 4.5 seconds.
	/// </summary>
	private IEnumerator SpawnPassengers ()
	{
		TotalPass = new GameObject[TotalPassengers]; 
		for (int i = 0; i < TotalPassengers; i++) {
		
			TotalPass [i] = PassengerParent.transform.GetChild (i).gameObject;
			TotalPass [i].transform.LookAt (MoveTo);
			TotalPass [i].GetComponent<Animation> ().CrossFade ("walk");
		}
		while (TotalPassengers > 0) {
		
			TotalPass [TotalPassengers - 1].SetActive (true);
			yield return new WaitForSeconds (1.5f);
			TotalPassengers -= 1;
			if (TotalPassengers < 1) {

				GameConstants.targetEmpty = true;
				StartCoroutine ("GameEnd");
			}
		}

	}

	/// <summary>
	/// Takes one second off per second of scaled time and publishes the value for the HUD. At 0 or
	/// below, the game fails with TimeUp.
	/// </summary>
	private IEnumerator NumberDecrementer ()
	{
		while (true) {
			timerStarted = true;
			yield return new WaitForSeconds (1f);
			totalTime -= 1;
			GameConstants.time = totalTime;
			if (totalTime <= 0) {
				timerStarted = false;
				StopCoroutine ("NumberDecrementer");
				GameConstants.TimeUp = true;
				GameConstants.GameFail = true;
				GameConstants.GameIsOver = true;
			}
		}
	}


	/// <summary>
	/// Restores the main camera and the canvas and awards 150 points before flagging success.
	/// </summary>
	private IEnumerator GameEnd ()
	{

		CrossPlatformInputManager.SetAxis ("Jump", 0f);
		AnimCam.SetActive (false);
		MainCam.SetActive (true);
		PlayerPrefs.SetInt ("Total_Points", PlayerPrefs.GetInt ("Total_Points") + 150);
		GameConstants.GameIsOver = true;
		GameConstants.GameFail = false;
		cont.enabled = true;
		yield return new WaitForSeconds (0.1f);
	}

}
