/*
 * Scales coordinates from an 800 by 480 layout to the current screen, so getX(400) on a 1920-wide
 * screen gives 960.
 */
using UnityEngine;

public class Utils  {
	public static float getX(float valX)
    {
        float Proportion = valX/800*100;
        return (Proportion / 100) * Screen.width;
    }
    public static float getY(float valY)
    {
        float Proportion = valY/480*100;
        return (Proportion / 100) * Screen.height;
    }
}
