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
		GoogleAnalytics.instance.LogScreen("Victory level "+(Singleton<GameManager>.Instance.currentLevelIndex-1));
        Time.timeScale = 0;
		
		GameObject newGO;
		if (Singleton<GameManager>.Instance.currentLevelIndex <= 21)
			newGO = Object.Instantiate(Singleton<GameManager>.Instance.prefabs.windowVictory) as GameObject;
		else
			newGO = Object.Instantiate(Singleton<GameManager>.Instance.prefabs.windowEndGame) as GameObject;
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
