/*
 * Singleton that drives startup, scene loading and ad data. Start loads player data, sets the
 * volume, builds the state objects and launches the initial loading, banner and pre-close banner
 * coroutines. Each loading coroutine pushes the loading state, switches to the Loading scene and
 * briefly waits for a pending interstitial. It then additively loads the target scenes, logs the
 * elapsed time to analytics and removes the LOADING object. Update forwards to the current state
 * and opens the pre-close dialog on Escape.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class GameManager : Singleton<GameManager>
{
    private const float MIN_LOADING_TIME= 0.1f;
	public Prefabs prefabs;
	public int currentLevelIndex;
	public int currentVehicleIndex;
	
	private int currentCameraIndex;
    private int currentColorIndex;
    /// <summary>
    /// These driving values are reset to zero or false at the start of each level load.
    /// </summary>
    public int currentGear;
    public float acumWheelRotation;
    public bool accelerating;
    public bool breaking;
		
    private float currentTime;

	
    public StateManager stateManager;
    public GameStates gameStates;
	
	
	private const string preCloseUrl = "http://ias.evlerel.example/ad/2.json";
	/// <summary>
	/// Pre-close ad links, image links and textures are indexed by the digit that ends a slot id;
	/// only indexes 1 to 3 get textures.
	/// </summary>
	private string[] preBannerURL = { string.Empty, string.Empty, string.Empty, string.Empty };
	private string[] preBannerImageURL = { string.Empty, string.Empty, string.Empty, string.Empty };
	private Texture[] preBannerTextures = new Texture[4];
	private bool preCloseStatus = false;
	
	private const string adCode = "-abcdef";
	private const string url = "http://ias.evlerel.example/ad/12.json";
    private const string gameName = "";
	/// <summary>
	/// Banner ad data is indexed by the second-to-last digit of a matching slot id; textures are
	/// fetched for indexes 1 to 4, never 0.
	/// </summary>
	private string[] bannerURL = { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
	private string[] bannerImageURL = { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
	private Texture[] bannerTextures = new Texture[5];
	/// <summary>
	/// True from an interstitial request until cleared through setInterstitialPending; the loading
	/// coroutines wait on it for up to 3 seconds.
	/// </summary>
	private bool interstitalPending = false;
	/// <summary>
	/// Starts true so WindowLevelSelection can jump straight into level 1; the first LoadLevel call
	/// turns it off, and nothing here turns it back on.
	/// </summary>
	public bool allowLevelSelectSkip = true;
	
	public int defeatCrashAmount = 0;
	public int defeatInterstitialAmount = 3;
	
	/// <summary>
	/// Default volume for SoundManager.PlaySound; set to 1 or 0 from PlayerInfo.soundOn at start.
	/// </summary>
	public float soundVolume = 1f;
	

	void Start () 
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		PlayerInfo.Init();
		// The play counter cycles from 1 to Constants.PLAY_COUNT, wraps back to 1 once exceeded,
		// and is saved right away.
		PlayerInfo.currentPlay++;
		
		if (PlayerInfo.currentPlay > Constants.PLAY_COUNT)
			PlayerInfo.currentPlay = 1;
		
		PlayerInfo.SaveValues();
		
		
			if (PlayerInfo.soundOn)
			{
				NGUITools.soundVolume = 1f;
				soundVolume = 1f;
			}
			else
			{
				NGUITools.soundVolume = 0;
				soundVolume = 0;
			}
		currentLevelIndex = PlayerInfo.currentUnlockedLevel;
			
		
		stateManager = new StateManager();
		
		// The state objects must exist before SetState runs, because the loading coroutines and
		// Update reach them through gameStates.
		gameStates.initial = new Initial();
        gameStates.actionPhase = new ActionPhase();
        gameStates.pause = new Pause();
        gameStates.victory = new Victory();
        gameStates.defeat = new Defeat();
        gameStates.loading = new Loading();
		
		stateManager.SetState(gameStates.initial);
                
		//banner back and banners startup
		AdMobAndroid.init("YOUR_ADMOB_PUBLISHER_ID");
		// Requests the first interstitial and marks it pending, so InitialLoading waits for it.
		if (!isInterstitialPending())
		{
			AdMobAndroid.requestInterstital("YOUR_INTERSTITIAL_AD_UNIT_ID");
			setInterstitialPending(true);
		}
		
		// The getters return empty strings or null textures until these fetches finish.
		StartCoroutine(FetchBannerData());
		StartCoroutine(FetchPreCloseBannerData());
		StartCoroutine(InitialLoading());
	}
	
    private IEnumerator InitialLoading()
    {
        stateManager.PushState(gameStates.loading);

        // LoadLevel replaces the current scene with Loading; the one-frame yield lets it appear
        // before the waiting begins.
        Application.LoadLevel("Loading");
        yield return null;
		
		float loadingTime = 0f;
		
		//load interstitial 	
		if(interstitalPending)
		{	
			// Waits while the interstitial stays pending, capped at 3 seconds of accumulated frame
			// time; loadingTime keeps counting through the scene load.
			do
			{
				loadingTime += Time.deltaTime;
				yield return null;
			}while(loadingTime < 3f && interstitalPending);
		}
        
        AsyncOperation async = Application.LoadLevelAdditiveAsync("MainMenu");
		
        do
        {
			loadingTime += Time.deltaTime;
            yield return null;
        } while (!async.isDone);

		// The label reads YES [FAIL] if the interstitial was still pending after the wait,
		// otherwise YES [PASS].
		GoogleAnalytics.instance.LogEvent("Loading times","Initial - "+loadingTime+ " seconds [AD POP: "+((interstitalPending == true) ? "YES [FAIL]" : "YES [PASS]")+"]");
		
		DestroyImmediate(GameObject.FindGameObjectWithTag("LOADING"));
		
		Instantiate(prefabs.windowMainMenu);
		
        // Popping the loading state returns to the state below it, the initial one at startup.
        stateManager.PopState();
    }

    public void LoadLevel(int levelIndex)
    {
		allowLevelSelectSkip = false;
		Singleton<GameManager>.Instance.currentLevelIndex = levelIndex;
        StartCoroutine(LoadLevelRoutine());
    }
	
    private IEnumerator LoadLevelRoutine()
    {		
		// Clears driving and timer values left over from any previous level.
		currentGear = 0;
		accelerating = false;
		breaking = false;
		acumWheelRotation = 0;
		currentTime = 0;
		
        stateManager.PushState(gameStates.loading);

        Application.LoadLevel("Loading");
        yield return null;
		
		float loadingTime = 0f;
		bool adPopExpected = false;
		
		//load interstitial 	
		if(interstitalPending)
		{	
			adPopExpected = true;
			do
			{
				loadingTime += Time.deltaTime;
				yield return null;
			}while(loadingTime < 3f && interstitalPending);
		}
		
        // Scene names are zero-padded to three digits, so level 7 loads Level007.
        AsyncOperation async = Application.LoadLevelAdditiveAsync("Level"+Singleton<GameManager>.Instance.currentLevelIndex.ToString("000"));

        do
        {
			loadingTime += Time.deltaTime;
            yield return null;
        } while (!async.isDone);

        // MapContain loads after the level, and the vehicle is held kinematic each frame
        // meanwhile. The level scene must provide an object tagged VEHICLE with a rigidbody.
        async = Application.LoadLevelAdditiveAsync("MapContain");

        do
        {			
			loadingTime += Time.deltaTime;
			
			GameObject.FindGameObjectWithTag("VEHICLE").rigidbody.isKinematic = true;
            yield return null;
        } while (!async.isDone);
		
		GameObject.FindGameObjectWithTag("VEHICLE").rigidbody.isKinematic = false;
		
		// Reads NO when no interstitial was pending at the start of the load; otherwise FAIL or
		// PASS, as in InitialLoading.
		GoogleAnalytics.instance.LogEvent("Loading times","Level "+Singleton<GameManager>.Instance.currentLevelIndex+" - "+loadingTime+ " seconds [AD POP: "+((adPopExpected == true) ? ((interstitalPending == true) ? "YES [FAIL]" : "YES [PASS]") : "NO")+"]");
		
		DestroyImmediate(GameObject.FindGameObjectWithTag("LOADING"));

        // The action phase is pushed on top of the loading state rather than replacing it.
        stateManager.PushState(gameStates.actionPhase);
    }
		
	public void BackToMenu()
	{
		StartCoroutine(BackToMenuRoutine());
	}

	private IEnumerator BackToMenuRoutine()
	{
		stateManager.PushState(gameStates.loading);

		Application.LoadLevel("Loading");
		yield return null;
		
		float loadingTime = 0f;
		bool adPopExpected = false;
		
		//load interstitial 	
		if(interstitalPending)
		{	
			adPopExpected = true;
			do
			{
				loadingTime += Time.deltaTime;
				yield return null;
			}while(loadingTime < 3f && interstitalPending);
		}

		AsyncOperation async = Application.LoadLevelAdditiveAsync("MainMenu");

		do
		{
			loadingTime += Time.deltaTime;
			yield return null;
		} while (!async.isDone);
		
		GoogleAnalytics.instance.LogEvent("Loading times","BackToMenu - "+loadingTime+ " seconds [AD POP: "+((adPopExpected == true) ? ((interstitalPending == true) ? "YES [FAIL]" : "YES [PASS]") : "NO")+"]");

		DestroyImmediate(GameObject.FindGameObjectWithTag("LOADING"));
		
		// SetState empties the stack, dropping any leftover level states, before the level
		// selection window opens.
		stateManager.SetState(gameStates.initial);
		Instantiate(prefabs.windowLevelSelection);
	}
		
	public void IncrementLevel()
	{
	    // Only ever raises the unlocked level: replaying level 3 with 5 unlocked moves to 4
	    // without saving.
	    currentLevelIndex++;
	    if (currentLevelIndex > PlayerInfo.currentUnlockedLevel)
	    {
	        PlayerInfo.currentUnlockedLevel = currentLevelIndex;
	        PlayerInfo.SaveValues();
	    }
	}
	
    void Update()
    {
        if (stateManager.GetCurrentState() != null)
            stateManager.GetCurrentState().Update();
		
		// preCloseStatus stops repeated Escape presses from opening more pre-close windows until
		// setPreClose(false) is called.
		if (Input.GetKeyDown(KeyCode.Escape) && !isPreCloseOpen()) 
		{	
			Instantiate(Singleton<GameManager>.Instance.prefabs.windowPreClose);
			
			setPreClose(true);
			
			Time.timeScale = 0;

			AdMobAndroid.hideBanner(true);

		}
    }
	
	public bool isPreCloseOpen()
	{
		return preCloseStatus;
	}
	
	public void setPreClose(bool state)
	{
		preCloseStatus = state;
	}
	
	 public bool isInterstitialPending()
	{
		return interstitalPending;
	}
		
	public void setInterstitialPending(bool state)
	{
		interstitalPending = state;
	}
	
	IEnumerator FetchPreCloseBannerData()
	{
		WWW wwwJSON = new WWW(preCloseUrl);
		yield return wwwJSON;	
			
		JSONNode rootNode = JSON.Parse(wwwJSON.text);
		
		foreach(JSONNode node in rootNode["slots"].AsArray)
		{
			string slotid = node["slotid"];
				// The last character of each slot id is read as a digit index, so an id ending in
				// 2 fills index 2; image links are cut at their first question mark.
				int bannerID = int.Parse(new String(slotid[slotid.Length-1],1));
				preBannerURL[bannerID] = node["adurl"];
				preBannerImageURL[bannerID] = node["imgurl"];
				preBannerImageURL[bannerID] = preBannerImageURL[bannerID].Substring(0,preBannerImageURL[bannerID].IndexOf("?"));
		}
		wwwJSON.Dispose();
		
		// Downloads images one at a time for indexes 1 to 3, so index 0 is left without a texture.
		for (int i = 1; i <= 3; ++i)
		{
			WWW wwwImage = new WWW(preBannerImageURL[i]);
			yield return wwwImage;
			preBannerTextures[i] = wwwImage.texture;
			wwwImage.Dispose();
		}
		
		
	}
	
	public void resetBannerData()
	{
		StartCoroutine(FetchBannerData());
	}
	
	IEnumerator FetchBannerData()
	{
		WWW wwwJSON = new WWW(url);
		yield return wwwJSON;	
			
		JSONNode rootNode = JSON.Parse(wwwJSON.text);
		// Integer Range excludes its maximum, so randomVal is 1 to 4; it chooses which character
		// of adCode a slot id must end with.
		int randomVal = UnityEngine.Random.Range(1,5);
		
		foreach(JSONNode node in rootNode["slots"].AsArray)
		{
			string slotid = node["slotid"];
			if (slotid[slotid.Length-1] == adCode[randomVal])
			{	
				// The digit just before the matched last character becomes the index, so an id
				// whose last two characters are 3 and the chosen character fills index 3.
				int bannerID = int.Parse(new String(slotid[slotid.Length-2],1));
				bannerURL[bannerID] = node["adurl"];
				bannerImageURL[bannerID] = node["imgurl"];
				bannerImageURL[bannerID] = bannerImageURL[bannerID].Substring(0,bannerImageURL[bannerID].IndexOf("?"));
			}
		}
		wwwJSON.Dispose();
				

		for (int i = 1; i < 5; ++i)
		{
			WWW wwwImage = new WWW(bannerImageURL[i]);
			yield return wwwImage;
			bannerTextures[i] = wwwImage.texture;
			wwwImage.Dispose();
		}
		
	}
	
	/// <summary>
	/// The getters index the arrays directly; callers must pass 0 to 3 for pre-close data and 0 to
	/// 4 for banners.
	/// </summary>
	public string GetPreAdURL(int bannerIndex)
	{
		return preBannerURL[bannerIndex];
	}
	
	public Texture GetPreBannerTexture(int bannerIndex)
	{
		return preBannerTextures[bannerIndex];
	}
	
	public string GetAdURL(int bannerIndex)
	{
		return bannerURL[bannerIndex];
	}
	
	public Texture GetBannerTexture(int bannerIndex)
	{
		return bannerTextures[bannerIndex];
	}
	
	/// <summary>
	/// Gets the current state of the camera index.
	/// </summary>
	/// <returns>The current camera index.</returns>
	public int GetCurrentCameraIndex()
	{
		return currentCameraIndex;
	}
	
	/// <summary>
	/// Sets the current index of the camera.
	/// </summary>
	/// <param name="index">Index.</param>
	public void SetCurrentCameraIndex(int index)
	{
		currentCameraIndex = index;
	}

    /// <summary>
    /// Get the current index of the vehicle's color.
    /// </summary>
    /// <returns>The index of the vehicle's color.</returns>
    public int GetVehicleCurrentColor()
    {
        return currentColorIndex;
    }

    /// <summary>
    /// Sets the current index of the vehicle's color.
    /// </summary>
    /// <param name="colorIndex">Index of the color.</param>
    public void SetVehicleCurrentColor(int colorIndex)
    {
        currentColorIndex = colorIndex;
    }

    public float GetCurrentTime()
    {
        return currentTime;
    }

    public void SetCurrentTime(float newTime)
    {
        currentTime = newTime;
    }

	public void IncDefeatCount()
	{
		defeatCrashAmount += 1;
	}

	public bool ShowDefeatInterstitial()
	{
		// With defeatInterstitialAmount at 3, this is true on the 3rd, 6th and 9th defeats.
		if ((defeatCrashAmount % defeatInterstitialAmount) == 0)
			return true;
		return false;
	}

}
