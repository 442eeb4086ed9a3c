/*
 * SoundManager's per-name sound limit and music stack, and EffectManager's timed destruction of
 * effects, are checked on plain GameObjects after the menu has loaded.
 */
using UnityEngine;
using Xunit;

public class SoundEffectTests : GameTest
{
	[Fact]
	public void AtMostFourSoundsOfOneNameAtOnce()
	{
		Run("frames 30");
		var target = new GameObject("target");
		for (int i = 0; i < 5; i++)
			SoundManager.Instance.PlaySound("crash", target);
		// The fifth play of crash adds no source, and after 31 frames the old sources are gone, so
		// the next play leaves just one.
		Assert.Equal(4, target.GetComponents<AudioSource>().Length);

		Run("frames 31");
		SoundManager.Instance.PlaySound("crash", target);
		Assert.Single(target.GetComponents<AudioSource>());
	}

	[Fact]
	public void MusicStackPausesResumesAndStops()
	{
		Run("frames 30");
		var sound = SoundManager.Instance;
		// The second AudioSource on the sound manager is the one that plays music.
		var music = sound.gameObject.GetComponents<AudioSource>()[1];
		sound.PlayMusic("engine_loop");
		sound.PlayMusic("brakes");
		sound.PauseMusic();
		Assert.False(music.isPlaying);
		sound.ResumeMusic();
		Assert.True(music.isPlaying);

		sound.StopMusic();
		Assert.False(sound.GetMusicState());
		// StopMusic drops brakes from the stack, so resuming plays engine_loop again.
		sound.ResumeMusic();
		Assert.Equal("engine_loop", music.clip.name);
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void EffectsAreDestroyedAfterTheirDurationUnlessLooped()
	{
		Run("frames 30");
		var target = new GameObject("target");
		var looped = new GameObject("looped");
		EffectManager.PlayEffect(gm.prefabs.fxTrail, target);
		EffectManager.PlayEffect(gm.prefabs.fxTrail, looped, 0, true);
		EffectManager.PlayUnparentedEffect(gm.prefabs.fxTrail, new Vector3(1, 2, 3));
		var unparented = Engine.objects.Find(o => o.name == "fxTrail" && o.transform.parent == null);
		Assert.Equal(new Vector3(1, 2, 3), unparented.transform.position);
		Assert.True(EffectManager.IsEffectPlaying(gm.prefabs.fxTrail, target));

		// After 46 frames the unlooped effects, parented or not, are destroyed, and the looped one
		// remains.
		Run("frames 46");
		Assert.False(EffectManager.IsEffectPlaying(gm.prefabs.fxTrail, target));
		Assert.True(EffectManager.IsEffectPlaying(gm.prefabs.fxTrail, looped));
		Assert.False(unparented);
	}
}
