/*
 * Crashes against AI cars and obstacles are driven by text commands, and the tests check what
 * follows: the delayed victory or defeat, how a crashed car is thrown, which sound plays and when
 * an interstitial is pending. Pads, drive triggers, the rotator and a bare PhyshicsMovement are
 * checked too, and frame counts are measured from the base class's level load.
 */
using UnityEngine;
using Xunit;

public class CrashTests : GameTest
{
	[Fact]
	public void CrashingTheAiCarOnLevelTwoWinsTwoAndAHalfSecondsLater()
	{
		Level(2);
		// Seventy frames after the hit the state is still ActionPhase, and six more give Victory,
		// so the win lands between the 71st and 76th frame after the hit.
		Run("hit car 12", "frames 70");
		Assert.IsType<ActionPhase>(gm.stateManager.GetCurrentState());

		Run("frames 6");
		Assert.IsType<Victory>(gm.stateManager.GetCurrentState());
		Assert.Equal(3, PlayerInfo.currentUnlockedLevel);
	}

	[Fact]
	public void CrashedAiCarStopsFollowingIsThrownAndLeavesItsParentOnce()
	{
		Level(1);
		var car = Find<CarCrasher>();
		Run("hit car 12");
		Assert.True(car.crashed);
		Assert.Null(car.transform.parent);
		Assert.False(car.rigidbody.isKinematic);
		Vector3 thrown = car.rigidbody.velocity;
		Assert.True(thrown.y > 0);

		Vector3 at = car.transform.position;
		// The faster second hit leaves the throw velocity as it was, and the car moves by exactly
		// two frames of that velocity.
		Run("hit car 25", "frames 1");
		Assert.Equal(thrown, car.rigidbody.velocity);
		Assert.True(Vector3.Distance(at + thrown * 2 * Engine.frameTime, car.transform.position) < 1e-3f);
	}

	[Fact]
	public void CrashSoundIsChosenByImpactSpeed()
	{
		foreach (var (speed, sound) in new[] { ("5", "Crash_small"), ("12", "Crash_medium"), ("20", "Crash_big") })
		{
			// A fresh boot for each speed keeps an earlier crashed car out of the next hit, and
			// clearing after the load leaves the crash sound as the last one started.
			gm = Host.Boot(prefs);
			Level(1);
			AudioSource.started.Clear();
			Run("hit car " + speed);
			Assert.Equal(sound, AudioSource.started[^1]);
		}
	}

	[Fact]
	public void ObstacleAtSpeedGivesDefeatASecondLaterOnce()
	{
		Level(1);
		Run("hit obstacle 9", "frames 40");
		Assert.IsType<ActionPhase>(gm.stateManager.GetCurrentState());

		// Two hits at 12 still count as one defeat, as defeatCrashAmount shows, and the banner
		// appears only a frame after Defeat.
		Run("hit obstacle 12", "hit obstacle 12", "frames 28");
		Assert.IsType<ActionPhase>(gm.stateManager.GetCurrentState());
		Assert.Contains("crash", AudioSource.started);

		Run("frames 2");
		Assert.IsType<Defeat>(gm.stateManager.GetCurrentState());
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(Find<WindowFailure>());
		Run("frames 1");
		Assert.True(AdMobAndroid.bannerShown);
		Assert.Equal(1, gm.defeatCrashAmount);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void InterstitialIsRequestedOnEveryThirdDefeatOnly()
	{
		for (int defeat = 1; defeat <= 3; defeat++)
		{
			Level(1);
			Run("hit obstacle 12", "frames 31");
			Assert.IsType<Defeat>(gm.stateManager.GetCurrentState());
			// The game is not rebooted between defeats, so the count carries over and only the
			// third sets an interstitial pending.
			Assert.Equal(defeat == 3, gm.isInterstitialPending());
		}
	}

	[Fact]
	public void PadPushesOnlyAVehicleFacingItsWay()
	{
		var player = Level(1);
		Run("pad");
		Assert.Equal(80f * Engine.frameTime, player.rigidbody.velocity.z, 3);

		player.rigidbody.velocity = Vector3.zero;
		player.transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
		Run("pad");
		Assert.Equal(Vector3.zero, player.rigidbody.velocity);
	}

	[Fact]
	public void AiDriveTriggerStartsTheWheelsOnLevelsTenAndFifteenOnly()
	{
		foreach (var (level, torque) in new[] { (1, 0f), (10, 80f), (15, 25f) })
		{
			Level(level);
			Run("trigger");
			Assert.All(Find<triggerAiDrive>().aiWheel, wheel => Assert.Equal(torque, wheel.motorTorque));
		}
	}

	[Fact]
	public void RotatorSpinsTheMap()
	{
		Level(1);
		var map = Find<Rotator>().transform;
		Quaternion before = map.rotation;
		Run("frames 1");
		Assert.NotEqual(before, map.rotation);
	}

	[Fact]
	public void PhysicsMovementPushesTurnsAndBrakesItsCar()
	{
		Run("frames 30");
		var car = new GameObject("car");
		car.AddComponent<Rigidbody>();
		var movement = car.AddComponent<PhyshicsMovement>();
		gm.accelerating = true;
		gm.acumWheelRotation = 100;
		Run("frames 2");
		Assert.True(car.rigidbody.velocity.z > 1);
		Assert.NotEqual(Vector3.forward, car.transform.forward);

		// PressBrake zeroes the velocity at once, without waiting for a frame.
		movement.PressBrake();
		Assert.Equal(Vector3.zero, car.rigidbody.velocity);

		// turned to face +x, it is pushed along +x
		gm.acumWheelRotation = 0;
		car.transform.rotation = Quaternion.AngleAxis(90, Vector3.up);
		Run("frames 2");
		Assert.True(car.rigidbody.velocity.x > 1);
		Assert.True(System.Math.Abs(car.rigidbody.velocity.z) < 0.01f);
	}
}
