// Stand-in for UnityEngine.Time: game time run by the host's frames (1/30 s a frame, fixed steps of 0.02 s).
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_time, s_fixedTime, s_levelLoadTime;
		internal static float s_deltaTime;
		internal static float s_fixedDeltaTime = 0.02f;
		internal static int s_frameCount;
		internal static bool s_inFixed;

		internal static void Reset ()
		{
			s_time = s_fixedTime = s_levelLoadTime = 0;
			s_deltaTime = 0;
			s_fixedDeltaTime = 0.02f; s_frameCount = 0; s_inFixed = false;
		}

		public static float time { get { return (float)(s_inFixed ? s_fixedTime : s_time); } }
		public static float deltaTime { get { return s_inFixed ? s_fixedDeltaTime : s_deltaTime; } }
		public static float fixedDeltaTime { get { return s_fixedDeltaTime; } set { s_fixedDeltaTime = value > 0.0001f ? value : 0.0001f; } }
		public static float timeSinceLevelLoad { get { return (float)(s_time - s_levelLoadTime); } }
	}
}
