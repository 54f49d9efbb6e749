/*
 * Holds static flags and values that the gameplay, health and HUD scripts read and write to share
 * state within a scene. It also converts colours to and from hex text.
 */
using UnityEngine;
using System.Globalization;

public class GameConstants : MonoBehaviour
{
	public static Color32 BasicColor;
	public static bool targetEmpty = true;
	public static bool GameIsOver;
	public static Color32 color;
	public static bool GameFail;
	public static Transform Target;
	public static bool reset;
	public static bool Repair;
	public static bool cam;
	public static bool pickedPassenger;
	public static int time;
	public static int TotalPassengers;
	public static float CircularProgress;
	public static bool InGarage;
	public static bool Repairing;
	public static bool TimeUp,HitPassenger,HealthOver;

	void Start ()
	{
		GameIsOver = false;
	}

	/// <summary>
	/// Writes red, green and blue as uppercase two-digit hex and drops alpha: (255, 128, 0) gives
	/// "FF8000".
	/// </summary>
	public static string Color32ToHex (Color32 color)
	{
		string hex = color.r.ToString ("X2") + color.g.ToString ("X2") + color.b.ToString ("X2");
		hexToColor (hex);
		return hex;
	}

	/// <summary>
	/// Strips any "0x" or "#" and reads three hex pairs as red, green and blue. Alpha is read from
	/// a fourth pair only when exactly eight digits remain, and is 255 otherwise. Example:
	/// "#FF8000" gives (255, 128, 0, 255). Fewer than six digits makes Substring throw.
	/// </summary>
	public static Color hexToColor (string hex)
	{
		hex = hex.Replace ("0x", "");
		hex = hex.Replace ("#", "");
		byte a = 255;
		byte r = byte.Parse (hex.Substring (0, 2), NumberStyles.HexNumber);
		byte g = byte.Parse (hex.Substring (2, 2), NumberStyles.HexNumber);
		byte b = byte.Parse (hex.Substring (4, 2), NumberStyles.HexNumber);
		if (hex.Length == 8) {
			a = byte.Parse (hex.Substring (6, 2), NumberStyles.HexNumber);
		}
		return new Color32 (r, g, b, a);
	}
}
