/*
 * Keeps bus health in the static CurHP, from 1 down to 0, shared with GameCompleteScript's repair.
 * Each collision removes 0.03, so a full bar empties after about 34 hits and fails the game. The
 * bar's width follows CurHP, with smoke shown between 0.3 and 0.6 and fire at 0.3 or below.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
	public static float CurHP = 1;
	public GameObject HBar, Fire, Smoke;
	// Use this for initialization
	void Start ()
	{
		CurHP = 1;
		Fire = GameObject.Find ("Bus_Fire");
		Smoke = GameObject.Find ("Bus_Smoke");
		Fire.SetActive (false);
		Smoke.SetActive (false);
		HBar = GameObject.Find ("HBar");
	}

	// Update is called once per frame
	void Update ()
	{
		HBar.transform.localScale = new Vector3 (CurHP, HBar.transform.localScale.y, HBar.transform.localScale.z);

		if (CurHP <= 0.6f && CurHP>=0.3f) {
			Smoke.SetActive (true);
		} else {
			Smoke.SetActive (false);
		}

		if (CurHP <= 0.3f) {
			Fire.SetActive (true);
			Smoke.SetActive(false);
		} else {
			Fire.SetActive (false);
		}
	}

	void OnCollisionEnter (Collision col)
	{
		CurHP = CurHP - 0.03f;
		if (CurHP <= 0) {
			CurHP = 0;
			GameConstants.HealthOver = true;
			GameConstants.GameIsOver=true;
			GameConstants.GameFail=true;

		}
	}
}
