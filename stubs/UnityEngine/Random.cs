// Stand-in for UnityEngine.Random: a System.Random with a fixed seed (Host.Reset reseeds it), so a run repeats.
namespace UnityEngine
{
	public static class Random
	{
		internal const int DefaultSeed = 12345;
		static System.Random rng = new System.Random (DefaultSeed);

		internal static void Reset () { rng = new System.Random (DefaultSeed); }

		// inclusive of both ends
		public static float value { get { return (float)(rng.Next (0, 16777217) / 16777216.0); } }
		public static float Range (float min, float max) { return min + (max - min) * value; }
		// max exclusive
		public static int Range (int min, int max) { return min >= max ? min : rng.Next (min, max); }
		public static Vector3 insideUnitSphere {
			get {
				while (true) {
					Vector3 v = new Vector3 (Range (-1f, 1f), Range (-1f, 1f), Range (-1f, 1f));
					if (v.sqrMagnitude <= 1f) return v;
				}
			}
		}
	}
}
