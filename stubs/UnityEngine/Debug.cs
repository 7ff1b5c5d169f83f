// Stand-in for UnityEngine.Debug: logging goes to Host.Output ("log: ..." / "error: ...") and to the callback
// registered with Application.RegisterLogCallback.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log (object message) { Host.Log ("log: ", Text (message), Environment.StackTrace, LogType.Log); }
		public static void LogWarning (object message) { Host.Log ("log: ", Text (message), Environment.StackTrace, LogType.Warning); }
		public static void LogError (object message) { Host.Log ("error: ", Text (message), Environment.StackTrace, LogType.Error); }
		public static void LogException (Exception exception)
		{
			if (exception == null) return;
			Host.Log ("error: ", Host.Describe (exception), exception.GetType ().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
		}

		static string Text (object message) { return message == null ? "Null" : message.ToString (); }
	}

	public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }
}
