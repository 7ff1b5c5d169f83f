// Stand-in for UnityEngine.Debug: logging goes to Host.Output ("log: ..." / "error: ...") and to the callback
// registered with Application.RegisterLogCallback. Drawing calls do nothing.
using System;
using System.Diagnostics;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }
		public static bool developerConsoleVisible { get; set; }

		public static void Log (object message) { Host.Log ("log: ", Text (message), Environment.StackTrace, LogType.Log); }
		public static void Log (object message, Object context) { Log (message); }
		public static void LogWarning (object message) { Host.Log ("log: ", Text (message), Environment.StackTrace, LogType.Warning); }
		public static void LogWarning (object message, Object context) { LogWarning (message); }
		public static void LogError (object message) { Host.Log ("error: ", Text (message), Environment.StackTrace, LogType.Error); }
		public static void LogError (object message, Object context) { LogError (message); }
		public static void LogException (Exception exception)
		{
			if (exception == null) return;
			Host.Log ("error: ", Host.Describe (exception), exception.GetType ().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
		}
		public static void LogException (Exception exception, Object context) { LogException (exception); }

		public static void DrawLine (Vector3 start, Vector3 end) { }
		public static void DrawLine (Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine (Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawLine (Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
		public static void DrawRay (Vector3 start, Vector3 dir) { }
		public static void DrawRay (Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay (Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void DrawRay (Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
		public static void Break () { }
		public static void ClearDeveloperConsole () { }

		static string Text (object message) { return message == null ? "Null" : message.ToString (); }
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
}
