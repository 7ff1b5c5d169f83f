// Stand-in for Unity's Mathf (float maths helpers).
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = 3.14159274f;
		public const float Deg2Rad = 0.0174532924f;
		public const float Rad2Deg = 57.29578f;

		public static float Sin (float f) { return (float)Math.Sin (f); }
		public static float Cos (float f) { return (float)Math.Cos (f); }
		public static float Atan2 (float y, float x) { return (float)Math.Atan2 (y, x); }
		public static float Sqrt (float f) { return (float)Math.Sqrt (f); }
		public static float Abs (float f) { return Math.Abs (f); }
		public static float Max (float a, float b) { return a > b ? a : b; }
		public static int CeilToInt (float f) { return (int)Math.Ceiling (f); }
		public static int RoundToInt (float f) { return (int)Math.Round (f, MidpointRounding.ToEven); }
		public static float Clamp (float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static int Clamp (int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01 (float v) { return v < 0f ? 0f : v > 1f ? 1f : v; }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01 (t); }
		public static float LerpAngle (float a, float b, float t)
		{
			float d = Repeat (b - a, 360f);
			if (d > 180f) d -= 360f;
			return a + d * Clamp01 (t);
		}
		/// <summary>
		/// Unity clamps this result to the range 0 to length; this stub does not clamp it.
		/// </summary>
		public static float Repeat (float t, float length) { return t - (float)Math.Floor (t / length) * length; }
		public static float DeltaAngle (float cur, float target)
		{
			float d = Repeat (target - cur, 360f);
			if (d > 180f) d -= 360f;
			return d;
		}
	}
}
