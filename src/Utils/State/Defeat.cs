/*
 * Defeat state that freezes time, opens the failure window and counts the defeat; leaving it
 * restores time.
 */
using UnityEngine;


public class Defeat : IGameState 
{
	public Defeat ()
	{
	}
	
    public void Initialize(int index)
    {
    }
	
    public void OnEnter()
    {
        Time.timeScale = 0;
		
		Object.Instantiate(Singleton<GameManager>.Instance.prefabs.windowFailure);
		Singleton<GameManager>.Instance.IncDefeatCount();
		
		// Requests an interstitial only on every defeatInterstitialAmount-th defeat, and only when
		// none is pending; with the default 3, defeats 3 and 6 qualify.
		if (Singleton<GameManager>.Instance.ShowDefeatInterstitial() && !Singleton<GameManager>.Instance.isInterstitialPending())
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
