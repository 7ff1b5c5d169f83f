// Stand-in for UnityEngine.Application (scene loading through the scenes registered with Host.RegisterScene,
// the log callback, platform), Screen, QualitySettings, LayerMask and Resources.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, XBOX360 = 10, PS3 = 9, Android = 11, NaCl = 12, LinuxPlayer = 13, FlashPlayer = 15,
		MetroPlayerX86 = 18, MetroPlayerX64 = 19, MetroPlayerARM = 20, WP8Player = 21, BB10Player = 22, TizenPlayer = 23
	}
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English = 10, Unknown = 42 }

	public static class Application
	{
		public delegate void LogCallback (string condition, string stackTrace, LogType type);
		internal static LogCallback s_logCallback;

		internal static void Reset ()
		{
			s_logCallback = null;
			targetFrameRate = -1;
			runInBackground = false;
			platform = RuntimePlatform.WindowsPlayer;
		}

		public static void RegisterLogCallback (LogCallback handler) { s_logCallback = handler; }
		public static void RegisterLogCallbackThreaded (LogCallback handler) { s_logCallback = handler; }

		public static void LoadLevel (int index) { Engine.RequestLoad (index, false); }
		public static void LoadLevel (string name) { int i = IndexOf (name); if (i >= 0) Engine.RequestLoad (i, false); }
		public static void LoadLevelAdditive (int index) { Engine.RequestLoad (index, true); }
		public static void LoadLevelAdditive (string name) { int i = IndexOf (name); if (i >= 0) Engine.RequestLoad (i, true); }
		public static AsyncOperation LoadLevelAsync (string name) { LoadLevel (name); return new AsyncOperation (); }
		public static AsyncOperation LoadLevelAsync (int index) { LoadLevel (index); return new AsyncOperation (); }
		public static AsyncOperation LoadLevelAdditiveAsync (string name) { LoadLevelAdditive (name); return new AsyncOperation (); }
		static int IndexOf (string name)
		{
			for (int i = 0; i < Engine.scenes.Count; i++) if (Engine.scenes[i].Key == name) return i;
			Debug.LogError ("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			return -1;
		}

		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static string loadedLevelName { get { return Engine.loadedLevelName; } }
		public static int levelCount { get { return Engine.scenes.Count; } }
		public static bool isLoadingLevel { get { return Engine.loading || Engine.pendingLoads.Count > 0; } }
		public static bool CanStreamedLevelBeLoaded (string name) { return Engine.scenes.Exists (s => s.Key == name); }
		public static bool CanStreamedLevelBeLoaded (int index) { return index >= 0 && index < Engine.scenes.Count; }
		public static float GetStreamProgressForLevel (string name) { return 1f; }

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
		public static bool isEditor { get { return false; } }
		public static bool isWebPlayer { get { return platform == RuntimePlatform.WindowsWebPlayer || platform == RuntimePlatform.OSXWebPlayer; } }
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static string dataPath { get { return AppDomain.CurrentDomain.BaseDirectory; } }
		public static string persistentDataPath { get { return System.IO.Path.GetTempPath (); } }
		public static string temporaryCachePath { get { return System.IO.Path.GetTempPath (); } }
		public static string absoluteURL { get { return ""; } }
		public static string srcValue { get { return ""; } }
		public static string unityVersion { get { return "4.3.4f1"; } }
		public static string version { get { return "1.0"; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static void Quit () { Debug.Log ("Application.Quit"); }
		public static void OpenURL (string url) { }
		public static void ExternalCall (string functionName, params object[] args) { }
		public static void ExternalEval (string script) { }
		public static void CaptureScreenshot (string filename) { }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return !Application.isLoadingLevel; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

	public static class Screen
	{
		internal static void Reset () { lockCursor = false; showCursor = true; orientation = ScreenOrientation.LandscapeLeft; sleepTimeout = -1; }
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static float dpi { get { return 96f; } }
		public static bool fullScreen { get; set; }
		public static bool lockCursor { get; set; }
		public static bool showCursor { get; set; } = true;
		public static int sleepTimeout { get; set; } = -1;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static Resolution currentResolution { get { return new Resolution { width = 1280, height = 720, refreshRate = 60 }; } }
		public static Resolution[] resolutions { get { return new[] { currentResolution }; } }
		public static void SetResolution (int width, int height, bool fullscreen) { fullScreen = fullscreen; }
		public static void SetResolution (int width, int height, bool fullscreen, int preferredRefreshRate) { fullScreen = fullscreen; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class QualitySettings
	{
		static int level = 3;
		internal static void Reset () { level = 3; }
		public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
		public static int GetQualityLevel () { return level; }
		public static void SetQualityLevel (int index) { SetQualityLevel (index, true); }
		public static void SetQualityLevel (int index, bool applyExpensiveChanges) { level = Mathf.Clamp (index, 0, names.Length - 1); }
		public static void IncreaseLevel () { SetQualityLevel (level + 1); }
		public static void DecreaseLevel () { SetQualityLevel (level - 1); }
		public static int pixelLightCount { get; set; } = 2;
		public static int antiAliasing { get; set; }
		public static int vSyncCount { get; set; }
		public static float shadowDistance { get; set; } = 50f;
		public static int masterTextureLimit { get; set; }
	}

	public struct LayerMask
	{
		// built-in layers and the project's own layers (Unity's Tags and Layers settings)
		static readonly string[] names = {
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Player", "Tank", "NGUI", "Terrain", "Level", "Preview", "", "",
			"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", ""
		};
		int m_Mask;
		public int value { get { return m_Mask; } set { m_Mask = value; } }
		public static implicit operator int (LayerMask m) { return m.m_Mask; }
		public static implicit operator LayerMask (int i) { LayerMask m = new LayerMask (); m.m_Mask = i; return m; }
		public static int NameToLayer (string layerName)
		{
			for (int i = 0; i < names.Length; i++) if (names[i].Length > 0 && names[i] == layerName) return i;
			return -1;
		}
		public static string LayerToName (int layer) { return layer >= 0 && layer < 32 ? names[layer] : ""; }
		public static int GetMask (params string[] layerNames)
		{
			int m = 0;
			foreach (string n in layerNames) { int l = NameToLayer (n); if (l >= 0) m |= 1 << l; }
			return m;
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
		public static T Load<T> (string path) where T : Object { return (T)Load (path, typeof (T)); }
		public static Object[] LoadAll (string path)
		{
			List<Object> r = new List<Object> ();
			string prefix = path.TrimEnd ('/') + "/";
			foreach (KeyValuePair<string, Object> kv in Engine.resources)
				if (kv.Key.StartsWith (prefix) || path.Length == 0) r.Add (kv.Value);
			return r.ToArray ();
		}
		public static Object[] LoadAll (string path, Type type) { return Array.FindAll (LoadAll (path), o => type.IsInstanceOfType (o)); }
		public static void UnloadAsset (Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets () { return new AsyncOperation (); }
	}
}
