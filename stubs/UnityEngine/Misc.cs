// Stand-in for the rest of the Unity API the scripts touch: AnimationCurve, ParticleSystem and the
// script attributes (AddComponentMenu, ExecuteInEditMode, RequireComponent).
using System;

namespace UnityEngine
{
	[Serializable]
	public class AnimationCurve
	{
		public AnimationCurve () { }
	}

	// plays in game time; particles are not simulated, their count is the emission so far while it plays
	public class ParticleSystem : Component
	{
		double m_startedAt = -1;
		double m_createdAt = Time.s_time;
		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float startLifetime { get; set; } = 5f;
		public float playbackSpeed { get; set; } = 1f;

		internal override void OnCloned (Component original) { m_startedAt = -1; m_createdAt = Time.s_time; }
		// playOnAwake: plays from the moment it was created or cloned into the scene
		bool Started {
			get {
				if (m_startedAt < 0 && playOnAwake && IsLive && gameObject.activeInHierarchy && !gameObject.m_isAsset) m_startedAt = m_createdAt;
				return m_startedAt >= 0;
			}
		}
		public float time { get { return Started ? (float)(Time.s_time - m_startedAt) * playbackSpeed : 0f; } set { } }
		// emission has ended and the last particles have died
		public bool isStopped {
			get {
				if (!Started) return true;
				float end = loop ? float.PositiveInfinity : duration;
				return time >= end + startLifetime;
			}
		}
		public void Play () { Play (true); }
		public void Play (bool withChildren)
		{
			m_startedAt = Time.s_time;
			if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem> ()) if (p != this) p.Play (false);
		}
	}

	// legacy particles (ParticleEmitter) left out: not used

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu (string menuName) { }
	}
	[AttributeUsage (AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent (Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
