// Stand-in for the rest of the Unity API the scripts touch: AnimationCurve/Keyframe, ParticleSystem, the
// script attributes (AddComponentMenu, ExecuteInEditMode, RequireComponent, SerializeField ...), SystemInfo.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Keyframe
	{
		public Keyframe (float time, float value) { this.time = time; this.value = value; inTangent = 0; outTangent = 0; tangentMode = 0; }
		public Keyframe (float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; tangentMode = 0; }
		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }
		public int tangentMode { get; set; }
	}

	[Serializable]
	public class AnimationCurve
	{
		List<Keyframe> m_keys = new List<Keyframe> ();
		public AnimationCurve () { }
		public AnimationCurve (params Keyframe[] keys) { this.keys = keys; }
		public Keyframe[] keys {
			get { return m_keys.ToArray (); }
			set { m_keys = new List<Keyframe> (value ?? new Keyframe[0]); m_keys.Sort ((a, b) => a.time.CompareTo (b.time)); }
		}
		public int length { get { return m_keys.Count; } }
		public Keyframe this[int index] { get { return m_keys[index]; } }
		public WrapMode preWrapMode { get; set; }
		public WrapMode postWrapMode { get; set; }
		public int AddKey (float time, float value) { return AddKey (new Keyframe (time, value)); }
		public int AddKey (Keyframe key)
		{
			int i = 0;
			while (i < m_keys.Count && m_keys[i].time < key.time) i++;
			if (i < m_keys.Count && m_keys[i].time == key.time) return -1;
			m_keys.Insert (i, key);
			return i;
		}
		public int MoveKey (int index, Keyframe key) { m_keys.RemoveAt (index); return AddKey (key); }
		public void RemoveKey (int index) { m_keys.RemoveAt (index); }
		public void SmoothTangents (int index, float weight) { }
		// Hermite interpolation between keys, clamped outside them
		public float Evaluate (float time)
		{
			int n = m_keys.Count;
			if (n == 0) return 0f;
			if (n == 1 || time <= m_keys[0].time) return m_keys[0].value;
			if (time >= m_keys[n - 1].time) return m_keys[n - 1].value;
			int i = 0;
			while (i < n - 2 && time > m_keys[i + 1].time) i++;
			Keyframe a = m_keys[i], b = m_keys[i + 1];
			float dt = b.time - a.time;
			if (dt <= 0) return b.value;
			float t = (time - a.time) / dt;
			float t2 = t * t, t3 = t2 * t;
			float m0 = a.outTangent * dt, m1 = b.inTangent * dt;
			if (float.IsInfinity (m0) || float.IsInfinity (m1)) return a.value;
			return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * m0 + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * m1;
		}
		public static AnimationCurve Linear (float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float tan = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve (new Keyframe (timeStart, valueStart, 0, tan), new Keyframe (timeEnd, valueEnd, tan, 0));
		}
		public static AnimationCurve EaseInOut (float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve (new Keyframe (timeStart, valueStart, 0, 0), new Keyframe (timeEnd, valueEnd, 0, 0));
		}
	}

	public enum ParticleSystemSimulationSpace { Local, World }

	// plays in game time; particles are not simulated, their count is the emission so far while it plays
	public class ParticleSystem : Component
	{
		double m_startedAt = -1, m_stoppedAt = -1;
		double m_createdAt = Time.s_time;
		bool m_paused;
		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float startLifetime { get; set; } = 5f;
		public float startSpeed { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public float startDelay { get; set; }
		public float startRotation { get; set; }
		public float emissionRate { get; set; } = 10f;
		public bool enableEmission { get; set; } = true;
		public float playbackSpeed { get; set; } = 1f;
		public float gravityModifier { get; set; }
		public int maxParticles { get; set; } = 1000;
		public ParticleSystemSimulationSpace simulationSpace { get; set; }
		public int randomSeed { get; set; }

		internal override void OnCloned (Component original) { m_startedAt = -1; m_stoppedAt = -1; m_paused = false; m_createdAt = Time.s_time; }
		// playOnAwake: plays from the moment it was created or cloned into the scene
		bool Started {
			get {
				if (m_startedAt < 0 && m_stoppedAt < 0 && playOnAwake && IsLive && gameObject.activeInHierarchy && !gameObject.m_isAsset) m_startedAt = m_createdAt;
				return m_startedAt >= 0;
			}
		}
		public float time { get { return Started ? (float)((m_stoppedAt >= 0 ? m_stoppedAt : Time.s_time) - m_startedAt) * playbackSpeed : 0f; } set { } }
		public bool isPlaying { get { return Started && !m_paused && m_stoppedAt < 0 && (loop || time < duration); } }
		public bool isPaused { get { return m_paused; } }
		// emission has ended and the last particles have died
		public bool isStopped {
			get {
				if (!Started) return true;
				if (m_paused) return false;
				float end = m_stoppedAt >= 0 ? (float)(m_stoppedAt - m_startedAt) * playbackSpeed : loop ? float.PositiveInfinity : duration;
				return time >= end + startLifetime || (m_stoppedAt >= 0 && Time.s_time >= m_stoppedAt + startLifetime);
			}
		}
		public bool IsAlive () { return !isStopped; }
		public bool IsAlive (bool withChildren) { return !isStopped; }
		public int particleCount { get { return isPlaying && enableEmission ? Math.Min (maxParticles, (int)(Math.Min (time, startLifetime) * emissionRate)) : 0; } }
		public void Play () { Play (true); }
		public void Play (bool withChildren)
		{
			m_startedAt = Time.s_time; m_stoppedAt = -1; m_paused = false;
			if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem> ()) if (p != this) p.Play (false);
		}
		public void Stop () { Stop (true); }
		public void Stop (bool withChildren)
		{
			if (Started && m_stoppedAt < 0) m_stoppedAt = Time.s_time;
			if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem> ()) if (p != this) p.Stop (false);
		}
		public void Pause () { m_paused = true; }
		public void Pause (bool withChildren) { Pause (); }
		public void Clear () { }
		public void Clear (bool withChildren) { }
		public void Emit (int count) { if (!Started) m_startedAt = Time.s_time; }
		public void Simulate (float t) { }
	}

	// legacy particles (ParticleEmitter) left out: not used

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu (string menuName) { componentMenu = menuName; }
		public AddComponentMenu (string menuName, int order) { componentMenu = menuName; componentOrder = order; }
		public string componentMenu { get; private set; }
		public int componentOrder { get; private set; }
	}
	[AttributeUsage (AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage (AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent (Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent (Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent (Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}
	[AttributeUsage (AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage (AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage (AttributeTargets.Field)] public sealed class NonReorderable : Attribute { }
	[AttributeUsage (AttributeTargets.Field)]
	public sealed class RangeAttribute : PropertyAttribute
	{
		public readonly float min, max;
		public RangeAttribute (float min, float max) { this.min = min; this.max = max; }
	}
	[AttributeUsage (AttributeTargets.Field)]
	public sealed class MultilineAttribute : PropertyAttribute
	{
		public MultilineAttribute () { }
		public MultilineAttribute (int lines) { }
	}
	[AttributeUsage (AttributeTargets.Field)]
	public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute (string tooltip) { } }
	[AttributeUsage (AttributeTargets.Field)]
	public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute (string header) { } }
	[AttributeUsage (AttributeTargets.Field)]
	public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute () { } public SpaceAttribute (float height) { } }
	[AttributeUsage (AttributeTargets.Field)]
	public abstract class PropertyAttribute : Attribute { }
	[AttributeUsage (AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu (string name) { } }
	[AttributeUsage (AttributeTargets.Class)] public sealed class ImageEffectOpaque : Attribute { }

	public enum DeviceType { Unknown, Handheld, Console, Desktop }
	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return "0000000000000000"; } }
		public static string deviceName { get { return "stand-in"; } }
		public static string deviceModel { get { return "PC"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString (); } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		public static int systemMemorySize { get { return 4096; } }
		public static int graphicsMemorySize { get { return 512; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static bool supportsImageEffects { get { return true; } }
		public static bool supportsShadows { get { return true; } }
		public static bool supportsRenderTextures { get { return true; } }
		public static int graphicsShaderLevel { get { return 30; } }
		public static string graphicsDeviceName { get { return "stand-in"; } }
	}
}
