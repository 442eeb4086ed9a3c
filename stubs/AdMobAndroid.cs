// Stands in for the AdMob Android plug-in, an ad service that is not rebuilt: it keeps whether a banner is
// shown or hidden and whether an interstitial is ready, and writes each call with Debug.Log.
using UnityEngine;

public enum AdMobAndroidAd { phone320x50 }

public enum AdMobAdPlacement { BottomCenter, BottomRight }

public static class AdMobAndroid
{
	public static bool bannerShown, bannerHidden, interstitialReady;

	public static void init(string publisherId)
	{
		bannerShown = bannerHidden = interstitialReady = false;
		Debug.Log("AdMob init");
	}

	// a requested interstitial is ready from then on
	public static void requestInterstital(string adUnitId)
	{
		interstitialReady = true;
		Debug.Log("AdMob interstitial requested");
	}

	public static bool isInterstitalReady() => interstitialReady;

	public static void displayInterstital()
	{
		interstitialReady = false;
		Debug.Log("AdMob interstitial shown");
	}

	public static void createBanner(string adUnitId, AdMobAndroidAd type, AdMobAdPlacement placement)
	{
		bannerShown = true;
		Debug.Log("AdMob banner created at " + placement);
	}

	public static void destroyBanner()
	{
		bannerShown = false;
		Debug.Log("AdMob banner destroyed");
	}

	public static void hideBanner(bool hide)
	{
		bannerHidden = hide;
		Debug.Log("AdMob banner hidden: " + hide);
	}
}
