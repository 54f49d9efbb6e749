// Stand-in for the ad services: no ad is shown, the player's log says where one would be.
using UnityEngine;

public static class AdMediator
{
	public static void showInterstitial ()
	{
		Debug.Log ("ad: an interstitial would show");
	}
}

public static class AddsCalling
{
	public static void SplasAds ()
	{
		Debug.Log ("ad: the splash ad would show");
	}
}
