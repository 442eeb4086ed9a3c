/*
 * A loading game state that shows a pending interstitial ad once it is ready. It checks on entry
 * and again on every update.
 */
using UnityEngine;


public class Loading : IGameState 
{
	public Loading ()
	{
	}
	
    public void Initialize(int index)
    {
    }
	
    public void OnEnter()
    {
		if(Singleton<GameManager>.Instance.isInterstitialPending() && AdMobAndroid.isInterstitalReady())
		{
			AdMobAndroid.displayInterstital();
			// Clearing the flag stops later updates from showing the same ad again.
			Singleton<GameManager>.Instance.setInterstitialPending(false);
		}		
    }

    public void OnExit()
    {
    }

    public void Update()
    {
		if(Singleton<GameManager>.Instance.isInterstitialPending() && AdMobAndroid.isInterstitalReady())
		{
			AdMobAndroid.displayInterstital();
			Singleton<GameManager>.Instance.setInterstitialPending(false);
		}
    }
}
