/*
 * Escape dismisses the pre-close prompt and resumes play, the same as choosing No.
 */
using UnityEngine;

public class WindowPreClose : Window 
{
	public GameObject parentWindow;
	
	public void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			GoogleAnalytics.instance.LogEvent("Backpage button click","No (Resume)");
			
			Destroy(parentWindow);
			Singleton<GameManager>.Instance.setPreClose(false);
			
			AdMobAndroid.hideBanner(false);
			
			// Sets the time scale back to one, so game time runs at normal speed again.
			Time.timeScale = 1;
			
		}
	}
}
