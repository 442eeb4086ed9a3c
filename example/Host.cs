// Plays the part of the host, Unity: builds the boot object, the prefabs and each scene's objects as
// Unity's scenes would hold them, steps frames, and turns commands into the player's touches and the
// physics events. Everything else is the game's own code.
using System;
using System.Linq;
using UnityEngine;

public static class Host
{
	static string proxy;

	// a fresh engine holding the boot object, as the game starts; prefs is the PlayerPrefs file to use
	public static GameManager Boot(string prefs = null)
	{
		if (proxy == null)
		{
			proxy = HouseAdServer.Start();
			Environment.SetEnvironmentVariable("http_proxy", proxy);
			Engine.buildScene = BuildScene;
		}
		Engine.Reset();
		if (prefs != null)
			PlayerPrefs.path = prefs;

		var boot = new GameObject("GameManager");
		var gm = boot.AddComponent<GameManager>();
		boot.AddComponent<SoundManager>();
		boot.AddComponent<DontDestroyOnLoad>();
		gm.prefabs = new Prefabs
		{
			windowMainMenu = Prefab<WindowMainMenu>("windowMainMenu"),
			windowLevelSelection = Prefab<WindowLevelSelection>("windowLevelSelection"),
			windowVehicleSelection = Prefab<WindowVehicleSelection>("windowVehicleSelection"),
			windowVictory = Prefab<WindowVictory>("windowVictory"),
			windowFailure = Prefab<WindowFailure>("windowFailure"),
			windowEndGame = Prefab<Window>("windowEndGame"),
			windowPreClose = Prefab<WindowPreClose>("windowPreClose"),
			fxTrail = Prefab<ParticleSystem>("fxTrail"),
		};
		gm.prefabs.windowLevelSelection.GetComponent<WindowLevelSelection>().parentWindow = gm.prefabs.windowLevelSelection;
		gm.prefabs.windowPreClose.GetComponent<WindowPreClose>().parentWindow = gm.prefabs.windowPreClose;
		gm.prefabs.fxTrail.GetComponent<ParticleSystem>().duration = 1.5f;
		return gm;
	}

	static GameObject Prefab<T>(string name) where T : Component
	{
		var go = new GameObject(name);
		go.AddComponent<T>();
		Engine.Prefab(go);
		return go;
	}

	static void BuildScene(string name)
	{
		switch (name)
		{
			case "Loading":
				new GameObject("Loading") { tag = "LOADING" };
				break;
			case "MainMenu":
				var tractor = new GameObject("MenuTractor");
				var chasis = tractor.AddComponent<Renderer>();
				chasis.materials = new[] { new Material(), new Material(), new Material() };
				var rotating = tractor.AddComponent<RotatingTractor>();
				rotating.chasisRenderer = chasis;
				rotating.materialSet_1 = new Texture2D(256, 256) { name = "chasis_red" };
				rotating.materialSet_2 = new Texture2D(256, 256) { name = "chasis_green" };
				rotating.materialSet_3 = new Texture2D(256, 256) { name = "chasis_blue" };
				break;
			default:
				throw new ArgumentException("no scene " + name);
		}
	}

	public static void Command(string line)
	{
		string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
		var gm = Singleton<GameManager>.Instance;
		switch (words[0])
		{
			case "frames":
				Engine.Step(int.Parse(words[1]));
				break;
			case "key":
				Input.PressKey(Enum.Parse<KeyCode>(words[1], true));
				break;
			case "status":
				Console.WriteLine($"state {gm.stateManager.GetCurrentState().GetType().Name}, level {gm.currentLevelIndex}, unlocked {PlayerInfo.currentUnlockedLevel}, play {PlayerInfo.currentPlay}, volume {gm.soundVolume}, timeScale {Time.timeScale}");
				Console.WriteLine("windows: " + string.Join(", ", Engine.objects.Where(o => o.GetComponent<Window>() != null).Select(o => o.name)));
				Console.WriteLine($"banner shown {AdMobAndroid.bannerShown}, hidden {AdMobAndroid.bannerHidden}; interstitial ready {AdMobAndroid.interstitialReady}, pending {gm.isInterstitialPending()}");
				break;
			case "ads":
				for (int i = 1; i <= 4; i++)
					Console.WriteLine($"banner {i}: {gm.GetAdURL(i)} {Size(gm.GetBannerTexture(i))}");
				for (int i = 1; i <= 3; i++)
					Console.WriteLine($"pre-close {i}: {gm.GetPreAdURL(i)} {Size(gm.GetPreBannerTexture(i))}");
				break;
			default:
				Console.WriteLine("unknown command " + words[0]);
				break;
		}
	}

	static string Size(Texture t) => t == null ? "no texture" : t.width + "x" + t.height;
}
