// Small working replacements for the plug-ins the menu and levels call: PlayerPrefsX (bools kept in
// PlayerPrefs), CameraFade (a fade run in game time that calls back when it ends) and
// LoadingScreen46 (the loading overlay). Nothing is drawn.
using System;
using UnityEngine;

public static class PlayerPrefsX
{
	public static bool GetBool (string name, bool defaultValue)
	{
		return PlayerPrefs.GetInt (name, defaultValue ? 1 : 0) == 1;
	}

	public static void SetBool (string name, bool value)
	{
		PlayerPrefs.SetInt (name, value ? 1 : 0);
	}
}

public class CameraFade : MonoBehaviour
{
	float remaining;
	Action onFinish;

	public static void StartAlphaFade (Color color, bool isFadeIn, float fadeDuration, float fadeDelay, Action OnFadeFinish)
	{
		CameraFade fade = new GameObject ("CameraFade").AddComponent<CameraFade> ();
		fade.remaining = fadeDelay + fadeDuration;
		fade.onFinish = OnFadeFinish;
	}

	void Update ()
	{
		remaining -= Time.deltaTime;
		if (remaining <= 0) {
			Destroy (gameObject);
			onFinish ();
		}
	}
}

/// <summary>
/// The overlay is an object of the scene it is raised in, so it goes with that scene.
/// </summary>
public static class LoadingScreen46
{
	public static void show ()
	{
		new GameObject ("LoadingScreen");
	}

	public static void hide ()
	{
		GameObject overlay = GameObject.Find ("LoadingScreen");
		if (overlay != null)
			UnityEngine.Object.Destroy (overlay);
	}
}
