// Plays the part of the host, Unity: builds the boot object, the prefabs and each scene's objects as
// Unity's scenes would hold them, steps frames, and turns commands into the player's touches and the
// physics events. Everything else is the game's own code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// Address of the local ad server; null until the first Boot, so the server, the http_proxy
	/// variable and the scene builder are set up once however many times Boot runs in one process.
	/// </summary>
	static string proxy;

	// a fresh engine holding the boot object, as the game starts; prefs is the PlayerPrefs file to use
	public static GameManager Boot(string prefs = null)
	{
		if (proxy == null)
		{
			proxy = HouseAdServer.Start();
			// Set before the game makes any web request, so its downloads go to the local server,
			// which answers with the files under ad/ beside the program.
			Environment.SetEnvironmentVariable("http_proxy", proxy);
			// The engine calls this with a scene name whenever a level is loaded: at a frame's
			// start or end, or at once for an additive load.
			Engine.buildScene = BuildScene;
		}
		// Must come before any object is made: it destroys whatever an earlier Boot left and puts
		// time back at 0, and every new GameObject adds itself to the engine's list.
		Engine.Reset();
		// Setting the path drops the cached values, so they are read again from the new file.
		if (prefs != null)
			PlayerPrefs.path = prefs;

		var boot = new GameObject("GameManager");
		// AddComponent runs each behaviour's Awake at once, so GameManager's Awake runs before
		// prefabs is assigned below; Start comes with the first Step.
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
		// A reference into the prefab itself: Instantiate turns such references into references to
		// the copy, so each new window's parentWindow is its own copy.
		gm.prefabs.windowLevelSelection.GetComponent<WindowLevelSelection>().parentWindow = gm.prefabs.windowLevelSelection;
		gm.prefabs.windowPreClose.GetComponent<WindowPreClose>().parentWindow = gm.prefabs.windowPreClose;
		// Replaces the stub's default of 5 seconds.
		gm.prefabs.fxTrail.GetComponent<ParticleSystem>().duration = 1.5f;
		return gm;
	}

	/// <summary>
	/// The component's Awake still runs here, but Engine.Prefab then takes the object out of the
	/// scene list, so it never steps and is never found, only copied by Instantiate.
	/// </summary>
	static GameObject Prefab<T>(string name) where T : Component
	{
		var go = new GameObject(name);
		go.AddComponent<T>();
		Engine.Prefab(go);
		return go;
	}

	static void BuildScene(string name)
	{
		// A normal load calls this after every root not kept by DontDestroyOnLoad is gone, an
		// additive one on top of the current scene, so it only adds this scene's objects.
		switch (name)
		{
			case "Loading":
				new GameObject("Loading") { tag = "LOADING" };
				break;
			case "MainMenu":
				var tractor = new GameObject("MenuTractor");
				var chasis = tractor.AddComponent<Renderer>();
				// Three materials in place of the renderer's single default one; the color command
				// prints the texture on the first.
				chasis.materials = new[] { new Material(), new Material(), new Material() };
				var rotating = tractor.AddComponent<RotatingTractor>();
				rotating.chasisRenderer = chasis;
				rotating.materialSet_1 = new Texture2D(256, 256) { name = "chasis_red" };
				rotating.materialSet_2 = new Texture2D(256, 256) { name = "chasis_green" };
				rotating.materialSet_3 = new Texture2D(256, 256) { name = "chasis_blue" };
				break;
			case "MapContain":
				new GameObject("Map").AddComponent<Rotator>().rotate = new Vector3(0, 2, 0);
				break;
			default:
				// Every other name is read as Level and a number: Level2 gives 2; a name shorter
				// than five characters, or without a number after them, throws.
				BuildLevel(int.Parse(name.Substring("Level".Length)));
				break;
		}
	}

	// the tractor at the start facing the goal ahead, the camera, an obstacle, an AI car with the trigger
	// that drives its wheels, and a boost pad
	static void BuildLevel(int level)
	{
		var vehicle = new GameObject("Tractor") { tag = "VEHICLE" };
		vehicle.AddComponent<Rigidbody>();
		vehicle.AddComponent<Collider>();
		vehicle.AddComponent<Renderer>();
		var body = vehicle.AddComponent<Vehicle>();
		// The vehicle stays at the origin facing +z, so each child's local position is also its
		// world position.
		body.cameraTarget = Child(vehicle, "CameraTarget", new Vector3(0, 1, 0)).gameObject;
		body.cameraTargetReverse = Child(vehicle, "CameraTargetReverse", new Vector3(0, 1, -1)).gameObject;
		body.cameraTransform2 = Child(vehicle, "CameraCabin", new Vector3(0, 2, 0.5f));
		var player = vehicle.AddComponent<PlayerVehicle>();
		string[] corners = { "FrontLeft", "FrontRight", "BackLeft", "BackRight" };
		var wheels = new WheelCollider[4];
		player.wheelTransforms = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			// Even i is left (x -1) and i under 2 is front (z 1.5): i 0 gives (-1, 0, 1.5) and i 3
			// gives (1, 0, -1.5), matching the order of corners and of the four wheel fields
			// below.
			var at = new Vector3(i % 2 == 0 ? -1 : 1, 0, i < 2 ? 1.5f : -1.5f);
			wheels[i] = Child(vehicle, corners[i] + "Wheel", at).gameObject.AddComponent<WheelCollider>();
			// Nothing here simulates ground contact, so the wheels are set grounded once and stay
			// so.
			wheels[i].isGrounded = true;
			player.wheelTransforms[i] = Child(vehicle, corners[i] + "Model", at);
		}
		player.FrontLeftWheel = wheels[0];
		player.FrontRightWheel = wheels[1];
		player.BackLeftWheel = wheels[2];
		player.BackRightWheel = wheels[3];
		player.GearRatio = new[] { 4f, 2.5f, 1.6f, 1.1f };
		player.carTex = new[] { new Material { name = "tractor_a" }, new Material { name = "tractor_b" } };
		player.centerOfMass = Child(vehicle, "CenterOfMass", new Vector3(0, -0.5f, 0));
		player.arrow = Child(vehicle, "Arrow", new Vector3(0, 3, 0));
		player.arrow.gameObject.AddComponent<Renderer>();
		// Red at 0 to green at 1: Evaluate(0.5) gives (0.5, 0.5, 0).
		player.arrowGradient = new Gradient { colorKeys = new[] { new GradientColorKey(new Color(1, 0, 0), 0), new GradientColorKey(new Color(0, 1, 0), 1) } };
		player.trailHolderRight = Child(vehicle, "TrailHolderRight", new Vector3(1, 0, -1.5f)).gameObject;

		// The MainCamera tag is what Camera.main looks up, which the drag, doubleclick and vehicle
		// commands use.
		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.AddComponent<SmoothFollow>();
		camera.AddComponent<cameraMovement>().turnSpeedLimit = 20;

		var goal = new GameObject("Goal") { tag = "GOAL" };
		// 200 units along +z, straight ahead of the vehicle as built.
		goal.transform.position = new Vector3(0, 0, 200);
		goal.AddComponent<GoalArea>();

		var obstacle = new GameObject("Rock") { tag = "OBSTACLE" };
		obstacle.transform.position = new Vector3(4, 0, 60);
		obstacle.AddComponent<Obstacle>();

		var traffic = new GameObject("Traffic");
		var car = Child(traffic, "AICar", new Vector3(-3, 0, 40)).gameObject;
		// Kinematic, so the engine's Move leaves it alone and only PathFollowerBridge moves it: at
		// speed 6 and 30 frames a second, 0.2 units a frame while following.
		car.AddComponent<Rigidbody>().isKinematic = true;
		car.AddComponent<CarCrasher>();
		car.AddComponent<PathFollowerBridge>().speed = 6;
		// Only level 2's AI car carries CrashGoal.
		if (level == 2)
			car.AddComponent<CrashGoal>();
		var trigger = new GameObject("AIDriveTrigger").AddComponent<triggerAiDrive>();
		trigger.transform.position = new Vector3(0, 0, 10);
		trigger.aiWheel = new List<WheelCollider> { Child(car, "AIWheelLeft", new Vector3(-1, 0, 0)).gameObject.AddComponent<WheelCollider>(),
			Child(car, "AIWheelRight", new Vector3(1, 0, 0)).gameObject.AddComponent<WheelCollider>() };

		new GameObject("BoostPad").AddComponent<Forcer>().transform.position = new Vector3(0, 0, 20);
	}

	/// <summary>
	/// The new object starts at the world origin and parenting keeps that world position, so the
	/// local position must be set after the parent, or the parent setter would overwrite it.
	/// </summary>
	static Transform Child(GameObject parent, string name, Vector3 localPosition)
	{
		var child = new GameObject(name).transform;
		child.parent = parent.transform;
		child.localPosition = localPosition;
		return child;
	}

	/// <summary>
	/// The first component of type T on a scene object, in creation order; prefabs are not
	/// searched, and null comes back when there is none, so the commands that use the result then
	/// throw.
	/// </summary>
	public static T Find<T>() where T : Component => (T)UnityEngine.Object.FindObjectOfType(typeof(T));

	public static void Command(string line)
	{
		// Text after # is a comment; an empty line gives no words[0] and throws, so the program
		// skips blank lines first.
		string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// The boot GameManager, or a new one on a new object if none is in the scene.
		var gm = Singleton<GameManager>.Instance;
		// Null outside a level, where the commands that use player throw; the program prints the
		// error and reads on.
		var player = Find<PlayerVehicle>();
		var camera = Camera.main;
		// The second word as an invariant-culture number, else 0: steer -12.5 gives -12.5, level
		// two gives 0.
		float value = words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0;
		switch (words[0])
		{
			case "frames":
				// Parsed as an integer here, not through value, so frames 2.5 throws.
				Engine.Step(int.Parse(words[1]));
				break;
			case "key":
				// Case is ignored, so key escape works; the key is down in the next frame only.
				Input.PressKey(Enum.Parse<KeyCode>(words[1], true));
				break;
			case "status":
				Console.WriteLine($"state {gm.stateManager.GetCurrentState()?.GetType().Name ?? "none"}, level {gm.currentLevelIndex}, unlocked {PlayerInfo.currentUnlockedLevel}, play {PlayerInfo.currentPlay}, volume {gm.soundVolume}, timeScale {Time.timeScale}");
				Console.WriteLine("windows: " + string.Join(", ", Engine.objects.Where(o => o.GetComponent<Window>() != null).Select(o => o.name)));
				Console.WriteLine($"banner shown {AdMobAndroid.bannerShown}, hidden {AdMobAndroid.bannerHidden}; interstitial ready {AdMobAndroid.interstitialReady}, pending {gm.isInterstitialPending()}");
				break;
			case "ads":
				for (int i = 1; i <= 4; i++)
					Console.WriteLine($"banner {i}: {gm.GetAdURL(i)} {Size(gm.GetBannerTexture(i))}");
				for (int i = 1; i <= 3; i++)
					Console.WriteLine($"pre-close {i}: {gm.GetPreAdURL(i)} {Size(gm.GetPreBannerTexture(i))}");
				break;
			case "select":
				UnityEngine.Object.Instantiate(gm.prefabs.windowLevelSelection);
				break;
			case "level":
				// Truncated toward zero: level 2.9 loads level 2.
				gm.LoadLevel((int)value);
				break;
			case "menu":
				gm.BackToMenu();
				break;
			case "pause":
				gm.stateManager.PushState(gm.gameStates.pause);
				break;
			case "resume":
				gm.stateManager.PopState();
				break;
			case "color":
				gm.SetVehicleCurrentColor((int)value);
				var tractor = Find<RotatingTractor>();
				tractor.UpdateChasisColor();
				Console.WriteLine("chasis " + tractor.chasisRenderer.materials[0].mainTexture.name);
				break;
			case "gas":
				gm.accelerating = words[1] == "on";
				break;
			case "gear":
				// Only reverse gives gear 1; any other word gives 0.
				gm.currentGear = words[1] == "reverse" ? 1 : 0;
				break;
			case "steer":
				gm.acumWheelRotation = value;
				break;
			case "brake":
				player.PressBrake();
				break;
			case "release":
				player.ReleaseBrake();
				break;
			case "speed":
				player.rigidbody.velocity = player.transform.forward * value;
				foreach (var wheel in Wheels(player))
					wheel.rpm = value / (2 * (float)Math.PI * wheel.radius) * 60;
				break;
			case "hit":
				// a frame passes as the vehicle closes in at that speed
				Command("speed " + words[2]);
				Engine.Step();
				// During that frame the vehicle moves by velocity times frame time, a third of a
				// unit at speed 10; the collision then names the AI car for car and the first
				// OBSTACLE object for any other word.
				player.gameObject.SendMessage("OnCollisionEnter", new Collision(words[1] == "car" ? Find<CarCrasher>().gameObject : GameObject.FindGameObjectWithTag("OBSTACLE")));
				break;
			case "pad":
				// A single OnTriggerStay per command; repeat the command for more time on the pad.
				Find<Forcer>().gameObject.SendMessage("OnTriggerStay", player.GetComponent<Collider>());
				break;
			case "trigger":
				Find<triggerAiDrive>().gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
				break;
			case "goal":
				GameObject.FindGameObjectWithTag("GOAL").SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
				break;
			case "drag":
				// Only x comes from the command; y is fixed at 100 before the camera's OnDrag
				// reads it.
				Input.mousePosition = new Vector3(value, 100, 0);
				camera.gameObject.SendMessage("OnDrag");
				break;
			case "doubleclick":
				camera.gameObject.SendMessage("OnDoubleClick");
				break;
			case "vehicle":
				var follow = camera.GetComponent<SmoothFollow>();
				Console.WriteLine($"vehicle at {player.transform.position}, velocity {player.rigidbody.velocity}, gear {gm.currentGear} (engine {player.CurrentGear}), camera {gm.GetCurrentCameraIndex()} on {(follow.target ? follow.target.name : "nothing")}, view turned {follow.userRotationY:F1}{(follow.lockedView ? " locked" : "")}");
				foreach (var wheel in Wheels(player))
					Console.WriteLine($"  {wheel.name}: motor {wheel.motorTorque:F1}, brake {wheel.brakeTorque:F1}, steer {wheel.steerAngle:F1}");
				var ai = Find<CarCrasher>();
				Console.WriteLine($"AI car at {ai.transform.position}, velocity {ai.rigidbody.velocity}, crashed {ai.crashed}, wheels' torque {string.Join(", ", Find<triggerAiDrive>().aiWheel.Select(w => w.motorTorque))}");
				break;
			case "sound":
				// The SoundManager object's second AudioSource; with fewer than two this throws.
				var music = SoundManager.Instance.gameObject.GetComponents<AudioSource>()[1];
				Console.WriteLine($"music {(music.clip ? music.clip.name : "none")}, playing {music.isPlaying}, pitch {music.pitch:F2}, volume {music.volume:F2}");
				Console.WriteLine("sounds started: " + string.Join(", ", AudioSource.started));
				// Cleared after printing, so each sound command lists only the sounds started
				// since the previous one.
				AudioSource.started.Clear();
				break;
			default:
				Console.WriteLine("unknown command " + words[0]);
				break;
		}
	}

	/// <summary>
	/// In the order the wheels were built: front left, front right, back left, back right.
	/// </summary>
	static WheelCollider[] Wheels(PlayerVehicle player) =>
		new[] { player.FrontLeftWheel, player.FrontRightWheel, player.BackLeftWheel, player.BackRightWheel };

	static string Size(Texture t) => t == null ? "no texture" : t.width + "x" + t.height;
}
