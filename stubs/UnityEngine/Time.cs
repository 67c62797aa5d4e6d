// Stand-in for UnityEngine.Time: the host's simulated clock (scaled and unscaled).
namespace UnityEngine {
	public static class Time {
		public static float deltaTime;
		public static float unscaledDeltaTime;
		public static float time;
		public static float unscaledTime;
		/// <summary>
		/// A plain field advanced by the host, not real elapsed time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static int frameCount;

		internal static void reset () {
			deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
