/*
 * Gameplay state: entering it resumes normal time and logs a play-level screen to analytics; its
 * other callbacks do nothing.
 */
using UnityEngine;


public class ActionPhase : IGameState 
{
	public ActionPhase ()
	{
	}
	
    public void Initialize(int index)
    {
    }
	
    public void OnEnter()
    {
        Time.timeScale = 1;
		GoogleAnalytics.instance.LogScreen("Play level "+Singleton<GameManager>.Instance.currentLevelIndex);
    }

    public void OnExit()
    {
    }

    public void Update()
    {
    }
}
