// Stand-in for UnityEngine's Time (headless engine replacement): simulated time advanced by HeadlessPlayer.Step.
namespace UnityEngine
{
	public static class Time
	{
		internal static double now, realTime;
		public static float time { get { return (float)now; } }
		/// <summary>
		/// Advances by FrameStep per Step, unlike Unity's wall clock.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)realTime; } }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
		internal static void Reset() { now = realTime = 0; deltaTime = 0f; fixedDeltaTime = 0.02f; timeScale = 1f; frameCount = 0; }
	}
}
