/*
 * Init copies saved progress from PlayerPrefs into static fields; SaveValues writes all three back
 * and flushes them.
 */
using UnityEngine;

//the player's saved progress
public static class PlayerInfo
{
	public static int currentPlay;
	public static int currentUnlockedLevel;
	public static bool soundOn;

	public static void Init()
	{
		currentPlay = PlayerPrefs.GetInt("currentPlay", 0);
		currentUnlockedLevel = PlayerPrefs.GetInt("currentUnlockedLevel", 1);
		// Sound is stored as an int: only 1 means on, and a missing key reads as on.
		soundOn = PlayerPrefs.GetInt("soundOn", 1) == 1;
	}

	public static void SaveValues()
	{
		PlayerPrefs.SetInt("currentPlay", currentPlay);
		PlayerPrefs.SetInt("currentUnlockedLevel", currentUnlockedLevel);
		PlayerPrefs.SetInt("soundOn", soundOn ? 1 : 0);
		PlayerPrefs.Save();
	}
}
