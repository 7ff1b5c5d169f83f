// Stand-in for Unity's audio: AudioClip, AudioSource (plays in game time, no sound), AudioListener, AudioReverbZone.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip () { }
		public AudioClip (string name, float length) { m_name = name; this.length = length; }
		public float length { get; set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		double m_startedAt = -1;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }

		float Elapsed { get { return (float)(Time.s_time - m_startedAt) * Math.Abs (pitch); } }
		public bool isPlaying {
			get {
				if (m_startedAt < 0 || clip == null) return false;
				if (!IsLive || !enabled || !gameObject.activeInHierarchy) return false;
				return loop || Elapsed < clip.length;
			}
		}

		public void Play () { m_startedAt = Time.s_time; }
		/// <summary>
		/// The delay is ignored and the clip counts as started at once; Unity starts it that many
		/// samples (at 44.1 kHz) later.
		/// </summary>
		public void Play (ulong delay) { Play (); }
		public void Stop () { m_startedAt = -1; }
	}

	public class AudioListener : Behaviour { }

	public class AudioReverbZone : Behaviour
	{
	}
}
