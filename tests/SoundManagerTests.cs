using UnityEngine;
using Xunit;

/// The menu scene's SoundManager: mute, and the engine sounds a tank fades out and in (Shared.cs).
public class SoundManagerTests
{
	static SoundManager Manager ()
	{
		Example.Start (null);
		foreach (string clip in new[] { "Menu_Confirm", "MenuMusic", "LT_EngRunning01" })
			Host.RegisterResource (clip, new AudioClip (clip, 2f));
		return SoundManager.GetSoundManager ();
	}

	[Fact]
	public void AMutedManagerPlaysNothingAudible ()
	{
		SoundManager sm = Manager ();
		sm.PlayMusic ("MenuMusic", 1f, 1f);
		AudioSource engine = sm.PlayClip ("LT_EngRunning01", new GameObject ("Tank").transform, true, 1f, 1f);

		sm.SetMute (true);	// the options' mute box, through OptionsManager.ToggleSounds
		AudioSource click = sm.Play2DSound ("Menu_Confirm", 1f, 1f, false, false);
		AudioSource music = sm.GetComponent<AudioSource> ();

		foreach (AudioSource s in new[] { music, engine, click }) {
			Assert.True (s.mute);
			Assert.Equal (0f, s.volume);
		}
	}

	[Fact]
	public void FadeOutStopsTheSourcePlayClipStartedForThatObject ()
	{
		SoundManager sm = Manager ();
		AudioSource source = sm.PlayClip ("LT_EngRunning01", new GameObject ("Tank").transform, true, 1f, 1f);
		float full = source.volume;

		sm.FadeOut ("Tank LT_EngRunning01");
		Host.Wait (sm.fadeOutTime / 2f);
		Assert.True (source.isPlaying);
		Assert.True (source.volume < full);
		Host.Wait (sm.fadeOutTime);

		Assert.False (source.isPlaying);
	}

	[Fact]
	public void PlayClipDuringAFadeKeepsTheSourcePlaying ()
	{
		SoundManager sm = Manager ();
		Transform tank = new GameObject ("Tank").transform;
		AudioSource source = sm.PlayClip ("LT_EngRunning01", tank, true, 1f, 1f);
		float full = source.volume;

		// the tank stops and drives off again before the fade ends
		sm.FadeOut ("Tank LT_EngRunning01");
		Host.Wait (sm.fadeOutTime / 2f);
		sm.PlayClip ("LT_EngRunning01", tank, true, 1f, 1f, true, false);
		Host.Wait (sm.fadeOutTime);

		Assert.True (source.isPlaying);
		Assert.Equal (full, source.volume);
	}
}
