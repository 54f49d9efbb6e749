// Small working replacements for the plug-ins the menu and levels call: PlayerPrefsX (bools kept in
// PlayerPrefs), CameraFade (a fade run in game time that calls back when it ends) and
// LoadingScreen46 (the loading overlay's flag). Nothing is drawn.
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

public static class LoadingScreen46
{
	public static bool shown;

	public static void show ()
	{
		shown = true;
	}

	public static void hide ()
	{
		shown = false;
	}
}
