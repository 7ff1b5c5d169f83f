// Stand-in for UnityEngine.PlayerPrefs: kept in memory (Host.Reset clears them).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object> ();
		internal static void Reset () { prefs.Clear (); }

		public static void SetInt (string key, int value) { prefs[key] = value; }
		public static void SetFloat (string key, float value) { prefs[key] = value; }
		public static void SetString (string key, string value) { prefs[key] = value ?? ""; }
		public static int GetInt (string key) { return GetInt (key, 0); }
		public static int GetInt (string key, int defaultValue) { object v; return prefs.TryGetValue (key, out v) && v is int i ? i : defaultValue; }
		public static float GetFloat (string key) { return GetFloat (key, 0f); }
		public static float GetFloat (string key, float defaultValue) { object v; return prefs.TryGetValue (key, out v) && v is float f ? f : defaultValue; }
		public static string GetString (string key) { return GetString (key, ""); }
		public static string GetString (string key, string defaultValue) { object v; return prefs.TryGetValue (key, out v) && v is string s ? s : defaultValue; }
	}
}
