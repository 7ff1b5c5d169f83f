using System.Linq;
using UnityEngine;
using Xunit;

/// The engine sounds a tank plays through SoundManager as it drives (Shared.UpdateAudio).
public class SoundManagerTests
{
	static AudioSource Engine (Player p, string clip)
	{
		return p.GetComponents<AudioSource> ().Single (s => s.clip != null && s.clip.name == clip);
	}

	/// Idle while the tank stands, running once it drives, the other sound fading out and stopping;
	/// a tank that drives off again while the running sound fades keeps it playing at full volume.
	[Fact]
	public void ADrivingTankSwapsItsEngineSoundsAndDrivingOffDuringTheFadeKeepsTheSound ()
	{
		Example.Start (null);
		foreach (string line in new[] { "click GarageButton", "wait 0.5", "click T-70", "click PlayButton",
			"click StartMatchButton", "wait 3", "hold W", "wait 1.5" })
			Example.Command (line);
		Player p = Bs._Player;
		AudioSource running = Engine (p, "LT_EngRunning01");
		float full = running.volume;
		Assert.True (running.isPlaying);
		Assert.False (Engine (p, "LT_EngStationary01").isPlaying);

		Example.Command ("release W");
		for (int i = 0; i < 90 && running.volume == full; i++)
			Host.Frame ();
		Assert.True (running.volume < full);
		Example.Command ("hold W");
		Host.Wait (1f);
		Assert.True (running.isPlaying);
		Assert.Equal (full, running.volume);

		Example.Command ("release W");
		Host.Wait (3f);
		Assert.False (running.isPlaying);
		Assert.True (Engine (p, "LT_EngStationary01").isPlaying);
	}
}
