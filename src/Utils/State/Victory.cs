/*
 * Victory state: it freezes time, shows the victory or end-game window, stops the looped sound and
 * requests an interstitial if none is pending; exit restores time.
 */
using UnityEngine;


public class Victory : IGameState 
{
	public Victory ()
	{
	}
	
    public void Initialize(int index)
    {
    }
	
    public void OnEnter()
    {
		// Logs currentLevelIndex minus one, so index 4 is reported as level 3.
		GoogleAnalytics.instance.LogScreen("Victory level "+(Singleton<GameManager>.Instance.currentLevelIndex-1));
        Time.timeScale = 0;
		
		// Past Constants.LEVEL_COUNT, the end-game window replaces the victory one.
		if (Singleton<GameManager>.Instance.currentLevelIndex <= Constants.LEVEL_COUNT)
			Object.Instantiate(Singleton<GameManager>.Instance.prefabs.windowVictory);
		else
			Object.Instantiate(Singleton<GameManager>.Instance.prefabs.windowEndGame);
		SoundManager.Instance.StopLoopedSound();
		
		if (!Singleton<GameManager>.Instance.isInterstitialPending())
        {
            AdMobAndroid.requestInterstital("YOUR_INTERSTITIAL_AD_UNIT_ID");
            Singleton<GameManager>.Instance.setInterstitialPending(true);
        }
    }

    public void OnExit()
    {
        Time.timeScale = 1;
    }

    public void Update()
    {
    }
}
