/*
 * Victory window that refreshes banner data, then shows a bottom-center banner ad until it is
 * destroyed.
 */
using UnityEngine;


public class WindowVictory : Window 
{
	void Start () 
	{
		Singleton<GameManager>.Instance.resetBannerData();
		
		AdMobAndroid.createBanner("YOUR_BANNER_AD_UNIT_ID",
		                          AdMobAndroidAd.phone320x50, AdMobAdPlacement.BottomCenter);
	}
	
	void OnDestroy()
	{
		AdMobAndroid.destroyBanner();
	}
}
