// Stand-in for Unity's audio: AudioClip, AudioSource (plays in game time, no sound), AudioListener, AudioReverbZone.
using System;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }
	public enum AudioReverbPreset { Off, Generic, PaddedCell, Room, Bathroom, Livingroom, Stoneroom, Auditorium, Concerthall, Cave, Arena, Hangar, CarpetedHallway, Hallway, StoneCorridor, Alley, Forest, City, Mountains, Quarry, Plain, ParkingLot, SewerPipe, Underwater, Drugged, Dizzy, Psychotic, User }

	public class AudioClip : Object
	{
		public AudioClip () { }
		public AudioClip (string name, float length) { m_name = name; this.length = length; }
		public float length { get; set; } = 1f;
		public int samples { get { return (int)(length * frequency); } }
		public int channels { get; set; } = 1;
		public int frequency { get; set; } = 44100;
		public bool isReadyToPlay { get { return true; } }
		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip (name, (float)lengthSamples / frequency) { channels = channels, frequency = frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		double m_startedAt = -1;
		float m_startOffset;
		bool m_paused;
		float m_pausedTime;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool ignoreListenerVolume { get; set; }
		public bool ignoreListenerPause { get; set; }
		public bool bypassEffects { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public float panLevel { get; set; } = 1f;
		public float pan { get; set; }
		public float spread { get; set; }
		public float dopplerLevel { get; set; } = 1f;
		public int priority { get; set; } = 128;
		public AudioRolloffMode rolloffMode { get; set; }

		float Elapsed { get { return m_paused ? m_pausedTime : (float)(Time.s_time - m_startedAt) * Math.Abs (pitch) + m_startOffset; } }
		public bool isPlaying {
			get {
				if (m_startedAt < 0 || m_paused || clip == null) return false;
				if (!IsLive || !enabled || !gameObject.activeInHierarchy) return false;
				return loop || Elapsed < clip.length;
			}
		}
		public float time {
			get { if (m_startedAt < 0 || clip == null) return 0; float e = Elapsed; return loop && clip.length > 0 ? e % clip.length : Math.Min (e, clip.length); }
			set { m_startOffset = value; if (m_startedAt >= 0) m_startedAt = Time.s_time; }
		}
		public int timeSamples { get { return clip == null ? 0 : (int)(time * clip.frequency); } set { time = clip == null ? 0 : (float)value / clip.frequency; } }

		public void Play () { m_startedAt = Time.s_time; m_startOffset = 0; m_paused = false; }
		public void Play (ulong delay) { Play (); }
		public void PlayDelayed (float delay) { Play (); m_startOffset = -delay; }
		public void Stop () { m_startedAt = -1; m_paused = false; }
		public void Pause () { if (m_startedAt >= 0 && !m_paused) { m_pausedTime = Elapsed; m_paused = true; } }
		public void UnPause () { if (m_paused) { m_paused = false; m_startOffset = m_pausedTime; m_startedAt = Time.s_time; } }
		public void PlayOneShot (AudioClip clip) { }
		public void PlayOneShot (AudioClip clip, float volumeScale) { }
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position, float volume) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public class AudioReverbZone : Behaviour
	{
		public float minDistance { get; set; } = 10f;
		public float maxDistance { get; set; } = 15f;
		public AudioReverbPreset reverbPreset { get; set; } = AudioReverbPreset.Generic;
		public int room { get; set; } = -1000;
	}
}
