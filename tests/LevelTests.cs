/*
 * Level flow is checked from menu selection through loading, victory, the end-game window, pause
 * and resume, and the menu tractor's colour. Progress is read from and written to the test's own
 * PlayerPrefs file, so unlocks can be set before the first frames and checked on disk afterwards.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	[Fact]
	public void SelectionWithNothingUnlockedGoesIntoLevelOne()
	{
		// With only level 1 unlocked, selecting skips the selection window and goes straight into
		// Loading.
		Run("frames 30", "select", "frames 1");
		Assert.Null(Find<WindowLevelSelection>());
		Assert.IsType<Loading>(gm.stateManager.GetCurrentState());

		Run("frames 10");
		Assert.IsType<ActionPhase>(gm.stateManager.GetCurrentState());
		Assert.Equal(1, gm.currentLevelIndex);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(GameObject.FindGameObjectWithTag("VEHICLE").rigidbody.isKinematic);
		Assert.Null(GameObject.FindGameObjectWithTag("LOADING"));
	}

	[Fact]
	public void SelectionStaysOpenWithABannerWhenMoreIsUnlocked()
	{
		// The file is written after Boot but before any frame runs, and the test relies on its
		// being read during those frames.
		File.WriteAllLines(prefs, new[] { "currentUnlockedLevel=2" });
		Run("frames 30", "select", "frames 2");
		Assert.NotNull(Find<WindowLevelSelection>());
		Assert.True(AdMobAndroid.bannerShown);
		Assert.IsType<Initial>(gm.stateManager.GetCurrentState());
	}

	[Fact]
	public void GoalUnlocksTheNextLevelAndOpensVictoryThenTheMenuReturns()
	{
		Level(1);
		Run("goal", "frames 1");
		Assert.IsType<Victory>(gm.stateManager.GetCurrentState());
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(Find<WindowVictory>());
		Assert.Contains("currentUnlockedLevel=2", File.ReadAllLines(prefs));
		// Unlike a defeat, the first victory already sets an interstitial pending.
		Assert.True(gm.isInterstitialPending());

		Run("menu", "frames 10");
		Assert.IsType<Initial>(gm.stateManager.GetCurrentState());
		Assert.NotNull(Find<WindowLevelSelection>());
		Assert.NotNull(Find<RotatingTractor>());
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void GoalOfTheLastLevelOpensTheEndGameWindow()
	{
		Level(21);
		Run("goal", "frames 1");
		Assert.Null(Find<WindowVictory>());
		// Level 21 is the last, so its goal opens windowEndGame in place of WindowVictory.
		Assert.Equal("windowEndGame", Find<Window>().name);
	}

	[Fact]
	public void PauseStopsTimeAndTheEngineMusicAndResumeGivesTimeBack()
	{
		var player = Level(1);
		Run("speed 3", "pause", "frames 2");
		Assert.Equal(0f, Time.timeScale);
		Assert.False(SoundManager.Instance.GetMusicState());
		Vector3 at = player.transform.position;

		Run("resume", "frames 1");
		Assert.IsType<ActionPhase>(gm.stateManager.GetCurrentState());
		Assert.Equal(1f, Time.timeScale);
		// Resumed at speed 3, the vehicle moves forward in z within one frame, which shows that
		// time runs again.
		Assert.True(player.transform.position.z > at.z);

		// resuming at the menu pops its only state, and the game runs on without one
		Run("menu", "frames 30", "resume", "frames 2");
		Assert.Null(gm.stateManager.GetCurrentState());
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void ColourIndexSetsTheMenuTractorsChasisTextures()
	{
		Run("frames 30", "color 1");
		var tractor = Find<RotatingTractor>();
		Assert.Same(tractor.materialSet_2, tractor.chasisRenderer.materials[0].mainTexture);
		Assert.Same(tractor.materialSet_2, tractor.chasisRenderer.materials[2].mainTexture);

		Run("color 3");
		Assert.Same(tractor.materialSet_2, tractor.chasisRenderer.materials[0].mainTexture);
	}
}
