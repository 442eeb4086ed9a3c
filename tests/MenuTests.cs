/*
 * Boot, banner ads and the back key are checked from the main menu. Boot reads progress and sound
 * settings from the prefs file, resets the play count to 1 and writes it back.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void BootReadsProgressAndOpensTheMainMenuInInitial()
	{
		Run("frames 30");
		Assert.Equal(1, PlayerInfo.currentPlay);
		Assert.Equal(1f, gm.soundVolume);

		File.WriteAllLines(prefs, new[] { "currentPlay=4", "currentUnlockedLevel=5", "soundOn=0" });
		// Rebooting on the same file makes the written values count: currentUnlockedLevel=5
		// becomes currentLevelIndex 5, and soundOn=0 mutes both the game and NGUITools.
		gm = Host.Boot(prefs);
		Run("frames 30");
		Assert.IsType<Initial>(gm.stateManager.GetCurrentState());
		Assert.Equal(1, PlayerInfo.currentPlay);
		Assert.Contains("currentPlay=1", File.ReadAllLines(prefs));
		Assert.Equal(5, gm.currentLevelIndex);
		Assert.Equal(0f, gm.soundVolume);
		Assert.Equal(0f, NGUITools.soundVolume);
		Assert.Null(GameObject.FindGameObjectWithTag("LOADING"));
		Assert.NotNull(Find<WindowMainMenu>());
		Assert.False(gm.isInterstitialPending());
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void BannersComeFromOneCodeWithTheirImages()
	{
		Run("frames 10");
		string[] urls = Enumerable.Range(1, 4).Select(gm.GetAdURL).ToArray();
		// All four banner URLs end in the same single letter from a to d, while the pre-banner URL
		// has none.
		char code = urls[0].Last();
		Assert.Contains(code, "abcd");
		Assert.Equal(new[] { "1", "2", "3", "4" }.Select(i => "http://ias.evlerel.example/go/" + i + code), urls);
		Assert.Equal("http://ias.evlerel.example/go/pre3", gm.GetPreAdURL(3));
		// the image server knows no file with the query on: a texture means the game stripped it
		foreach (var texture in Enumerable.Range(1, 4).Select(gm.GetBannerTexture).Concat(Enumerable.Range(1, 3).Select(gm.GetPreBannerTexture)))
			Assert.Equal((320, 50), (texture.width, texture.height));
	}

	[Fact]
	public void BackKeyOpensThePreCloseWindowAndASecondClosesIt()
	{
		// The window opens only after two frames, pausing time and hiding the banner, and a second
		// escape undoes all three.
		Run("frames 10", "key escape", "frames 1", "frames 1");
		Assert.NotNull(Find<WindowPreClose>());
		Assert.Equal(0f, Time.timeScale);
		Assert.True(AdMobAndroid.bannerHidden);

		Run("key escape", "frames 1");
		Assert.Null(Find<WindowPreClose>());
		Assert.False(gm.isPreCloseOpen());
		Assert.Equal(1f, Time.timeScale);
		Assert.False(AdMobAndroid.bannerHidden);
	}
}
