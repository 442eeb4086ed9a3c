/*
 * Shows a bottom-center banner ad while this window exists, refreshes GameManager's banner data on
 * start, and removes the banner on destroy.
 */
using UnityEngine;


public class WindowFailure : Window 
{
	void Start () 
	{
		AdMobAndroid.createBanner("YOUR_BANNER_AD_UNIT_ID",
		                          AdMobAndroidAd.phone320x50, AdMobAdPlacement.BottomCenter);
		Singleton<GameManager>.Instance.resetBannerData();
	}

	void Update () 
	{
		
	
	}

	void OnDestroy()
	{
		AdMobAndroid.destroyBanner();
	}
}
