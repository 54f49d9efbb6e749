// Stand-in for Unity's Standard Assets: only what the scripts name. The input manager keeps the axes
// it is given; the image effect is a plain component; the vehicle and utility namespaces are empty.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();

		public static void SetAxis (string name, float value)
		{
			axes [name] = value;
		}
	}
}

namespace UnityStandardAssets.ImageEffects
{
	public class ColorCorrectionCurves : MonoBehaviour
	{
	}
}

namespace UnityStandardAssets.Vehicles.Car
{
}

namespace UnityStandardAssets.Utility
{
}
