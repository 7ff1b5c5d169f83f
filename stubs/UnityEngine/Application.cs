// Stand-in for UnityEngine.Application (scene loading through the scenes registered with Host.RegisterScene,
// the log callback, platform, Quit), Screen, QualitySettings, LayerMask and Resources.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		WindowsPlayer = 2, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, Android = 11
	}

	public static class Application
	{
		public delegate void LogCallback (string condition, string stackTrace, LogType type);
		internal static LogCallback s_logCallback;
		internal static bool quit;

		internal static void Reset ()
		{
			s_logCallback = null;
			platform = RuntimePlatform.WindowsPlayer;
			quit = false;
		}

		// the host stops once the frame that quits has run (Host.quitRequested)
		public static void Quit () { quit = true; }

		public static void RegisterLogCallback (LogCallback handler) { s_logCallback = handler; }

		public static void LoadLevel (int index) { Engine.RequestLoad (index, false); }
		public static void LoadLevel (string name) { int i = IndexOf (name); if (i >= 0) Engine.RequestLoad (i, false); }
		public static void LoadLevelAdditive (string name) { int i = IndexOf (name); if (i >= 0) Engine.RequestLoad (i, true); }
		static int IndexOf (string name)
		{
			for (int i = 0; i < Engine.scenes.Count; i++) if (Engine.scenes[i].Key == name) return i;
			Debug.LogError ("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			return -1;
		}

		public static string loadedLevelName { get { return Engine.loadedLevelName; } }
		public static bool isLoadingLevel { get { return Engine.loading || Engine.pendingLoads.Count > 0; } }

		/// <summary>
		/// Settable in this stub and WindowsPlayer until set (Reset puts it back); in Unity,
		/// platform is read-only and names the platform that is actually running.
		/// </summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public static class Screen
	{
		internal static void Reset () { lockCursor = false; }
		/// <summary>
		/// The screen here is always 1280 x 720, and so is currentResolution below; Unity reports
		/// the size of the real window or display.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static bool lockCursor { get; set; }
		public static Resolution currentResolution { get { return new Resolution { width = 1280, height = 720 }; } }
	}

	public static class QualitySettings
	{
		static int level = 3;
		internal static void Reset () { level = 3; }
		/// <summary>
		/// The six names are fixed in this stub; Unity reads the names and the number of levels
		/// from the project's quality settings.
		/// </summary>
		public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
		public static int GetQualityLevel () { return level; }
		public static void SetQualityLevel (int index, bool applyExpensiveChanges) { level = Mathf.Clamp (index, 0, names.Length - 1); }
	}

	public struct LayerMask
	{
		// built-in layers and the project's own layers (Unity's Tags and Layers settings)
		static readonly string[] names = {
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Player", "Tank", "NGUI", "Terrain", "Level", "Preview", "", "",
			"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", ""
		};
		public static int NameToLayer (string layerName)
		{
			for (int i = 0; i < names.Length; i++) if (names[i].Length > 0 && names[i] == layerName) return i;
			return -1;
		}
	}

	public static class Resources
	{
		public static Object Load (string path)
		{
			Object o;
			return Engine.resources.TryGetValue (path, out o) && o ? o : null;
		}
		public static Object Load (string path, Type systemTypeInstance)
		{
			Object o = Load (path);
			if (o == null) return null;
			if (systemTypeInstance.IsInstanceOfType (o)) return o;
			if (o is GameObject go && typeof (Component).IsAssignableFrom (systemTypeInstance)) return go.GetComponent (systemTypeInstance);
			return null;
		}
	}
}
