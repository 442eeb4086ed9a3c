/*
 * Level selection window: on a first run with only level 1 unlocked, it skips itself by loading
 * level 1; otherwise it shows a bottom-right banner ad, which is removed on destroy.
 */
using UnityEngine;

public class WindowLevelSelection : Window 
{
	public GameObject parentWindow;
	
	void Start () 
	{
		if (PlayerInfo.currentUnlockedLevel <= 1 && Singleton<GameManager>.Instance.allowLevelSelectSkip)
		{
			Singleton<GameManager>.Instance.LoadLevel(1);
			Destroy(parentWindow);
		}
		else
		{
			AdMobAndroid.createBanner("YOUR_BANNER_AD_UNIT_ID",
			                          AdMobAndroidAd.phone320x50, AdMobAdPlacement.BottomRight);
		}
	}

	void OnDestroy()
	{
		AdMobAndroid.destroyBanner();
	}
}
