/*
 * Player driving is checked through commands: steering angle against speed, torque in each gear
 * and past the RPM limit, brake pedal force, the reset of a stuck car, and the follow camera's
 * drag and lock. Wheel torques and angles are read straight from the vehicle after a set number of
 * frames.
 */
using UnityEngine;
using Xunit;

public class DrivingTests : GameTest
{
	[Fact]
	public void ForwardGearDrivesWithLessSteerAtSpeed()
	{
		var player = Level(1);
		Run("gas on", "steer 200", "frames 1");
		Assert.Equal(-24f, player.FrontLeftWheel.steerAngle, 3);

		Run("speed 8", "frames 30");
		Assert.Equal(75f, player.FrontLeftWheel.motorTorque);
		Assert.Equal(0f, player.FrontLeftWheel.brakeTorque);
		// At speed 8 the same steer of 200 gives the right front wheel only -15 to -23, against
		// -24 at a standstill, while the back wheels stay straight.
		Assert.InRange(player.FrontRightWheel.steerAngle, -23f, -15f);
		Assert.Equal(0f, player.BackLeftWheel.steerAngle);
		Assert.True(SoundManager.Instance.GetMusicState());
		Assert.Contains("sfx_engineStart", AudioSource.started);
		Assert.True(EffectManager.IsEffectPlaying(gm.prefabs.fxTrail, player.trailHolderRight));
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void ReverseGearBrakesTheRollThenSteersWithTheBackWheels()
	{
		var player = Level(1);
		Run("gas on", "gear reverse", "steer 200", "speed 8", "frames 1");
		// Selecting reverse while still rolling forward at 8 brakes with 10 while already applying
		// -60 of motor torque.
		Assert.Equal(10f, player.FrontLeftWheel.brakeTorque);
		Assert.Equal(-60f, player.FrontLeftWheel.motorTorque);

		Run("speed -3", "frames 1");
		Assert.Equal(0f, player.FrontLeftWheel.brakeTorque);
		Assert.Equal(0f, player.FrontLeftWheel.steerAngle);
		// Once rolling backwards, the front wheels straighten and the back wheels steer the other
		// way at half the forward angle: 12 against -24.
		Assert.Equal(12f, player.BackRightWheel.steerAngle, 3);
		Assert.Equal(3, gm.GetCurrentCameraIndex());
		Assert.Equal("CameraTargetReverse", SmoothFollow.Instance.target.name);
	}

	[Fact]
	public void TorqueIsCutPastTheRpmLimitAndTheGearShiftsUp()
	{
		var player = Level(1);
		Run("gas on", "speed 40", "frames 1");
		Assert.Equal(0f, player.FrontLeftWheel.motorTorque);
		Assert.Equal(1, player.CurrentGear);
	}

	[Fact]
	public void BrakePedalBrakesHarderUntilReleased()
	{
		var player = Level(1);
		Run("gas on", "speed 5", "brake", "frames 15");
		Assert.True(player.FrontLeftWheel.brakeTorque > 10f);

		Run("release", "frames 1");
		Assert.Equal(0f, player.FrontLeftWheel.brakeTorque);
	}

	[Fact]
	public void StuckVehicleIsPutBackAtItsSavePoint()
	{
		var player = Level(1);
		player.transform.position = new Vector3(50, 0, 50);
		Run("gas on", "frames 150");
		Assert.Equal(new Vector3(0, 2, 0), player.transform.position);
	}

	[Fact]
	public void CameraFollowsTurnsByDragAtMostTheLimitAndLocksOnDoubleClick()
	{
		var player = Level(1);
		Run("frames 120");
		Vector3 behind = player.transform.position + new Vector3(0, 1 + 3, -8);
		Assert.True(Vector3.Distance(behind, Camera.main.transform.position) < 0.1f);

		Run("drag 100", "drag 150");
		// Dragging from 100 to 150 moves 50, but the rotation stops at 20; going back to 145 moves
		// -5, which gives 15.
		Assert.Equal(20f, SmoothFollow.Instance.userRotationY);
		Run("drag 145");
		Assert.Equal(15f, SmoothFollow.Instance.userRotationY);

		Run("doubleclick", "frames 1");
		Assert.True(SmoothFollow.Instance.lockedView);
		Assert.Equal(0f, SmoothFollow.Instance.userRotationY);
	}
}
