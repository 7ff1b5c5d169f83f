// The host's side of the Unity stand-in: what Unity's player does around the scripts. The example and the
// tests drive the engine only through this class (scenes, resources, prefabs, frames, input, output).
using System;

namespace UnityEngine
{
	public static class Host
	{
		internal const float FrameTime = 1f / 30f;

		// every Debug.Log -> "log: ...", every error/exception -> "error: ..."
		public static Action<string> Output = Console.WriteLine;

		// Destroys every object (DontDestroyOnLoad ones too; scripts get only OnDisable, as at quit), clears the scene state,
		// time, input and PlayerPrefs and reseeds Random. Registered scenes and resources stay.
		public static void Reset ()
		{
			Engine.Reset ();
			Time.Reset ();
			Input.Reset ();
			PlayerPrefs.Reset ();
			Random.Reset ();
			Application.Reset ();
			Screen.Reset ();
			QualitySettings.Reset ();
			Physics.Reset ();
		}

		// scene index = order of registration (the first is scene 0)
		// registering a name again replaces that scene's build and keeps its index
		public static void RegisterScene (string name, Action build)
		{
			var entry = new System.Collections.Generic.KeyValuePair<string, Action> (name, build);
			int i = Engine.scenes.FindIndex (s => s.Key == name);
			if (i >= 0) Engine.scenes[i] = entry; else Engine.scenes.Add (entry);
		}

		// an asset for Resources.Load(path)
		public static void RegisterResource (string path, Object asset) { Engine.resources[path] = asset; }

		// A GameObject outside the scene (an asset): never updated, not found by the searches, kept across loads,
		// its scripts never woken. Instantiate clones it into the scene.
		public static GameObject NewPrefab (string name)
		{
			bool was = Engine.creatingAsset;
			Engine.creatingAsset = true;
			try { return new GameObject (name); } finally { Engine.creatingAsset = was; }
		}

		// one frame: 1/30 s; FixedUpdate steps of 0.02 s with physics, Update, coroutines, LateUpdate,
		// end-of-frame Destroy, pending level loads; this frame's input edges are then cleared
		public static void Frame () { Engine.Frame (); }

		// true once a script has called Application.Quit: the host runs no further command
		public static bool quitRequested { get { return Application.quit; } }

		// frames until that much game time has passed
		public static void Wait (float seconds)
		{
			if (Engine.inFrame) return; // not from inside a frame
			double end = Time.s_time + seconds - 1e-6;
			while (Time.s_time < end) Frame ();
		}

		// input for the next frame
		public static void PressKey (KeyCode key) { Input.Press (key); }
		public static void HoldKey (KeyCode key) { Input.Hold (key); }
		public static void ReleaseKey (KeyCode key) { Input.Release (key); }
		public static void SetMouseAxes (float dx, float dy) { Input.SetMouseAxes (dx, dy); }

		// Runs a script call as Unity does: an exception is logged and swallowed, and the frame goes on.
		public static void SafeCall (Action a)
		{
			try {
				a ();
			} catch (Exception e) {
				if (e is System.Reflection.TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Debug.LogException (e);
			}
		}

		static bool inCallback;
		internal static void Log (string prefix, string text, string stackTrace, LogType type) { Log (prefix, text, text, stackTrace, type); }
		internal static void Log (string prefix, string printed, string text, string stackTrace, LogType type)
		{
			Output?.Invoke (prefix + printed);
			Application.LogCallback cb = Application.s_logCallback;
			if (cb == null || inCallback) return;
			inCallback = true;
			try {
				cb (text, stackTrace ?? "", type);
			} catch (Exception e) {
				Output?.Invoke ("error: " + Describe (e));
			} finally {
				inCallback = false;
			}
		}

		internal static string Describe (Exception e)
		{
			string s = e.GetType ().Name + ": " + e.Message;
			string st = e.StackTrace;
			if (!string.IsNullOrEmpty (st)) {
				foreach (string line in st.Split ('\n')) {
					string l = line.Trim ();
					if (l.Length == 0) continue;
					s += " (" + l + ")";
					break;
				}
			}
			return s;
		}
	}
}
