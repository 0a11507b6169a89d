// Engine-only extra (no Unity counterpart): the headless player loop and settings for the host and tests.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class HeadlessPlayer
	{
		public static float FrameStep { get; set; } = 0.02f;
		public static Action<string> LogWriter { get; set; } = Console.WriteLine;
		public static string PersistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "HeadlessPlayer");
		public static RuntimePlatform Platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static string ResourcesRoot { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static bool QuitRequested { get; internal set; }
		// The accelerometer reading Input.acceleration gives (zero: the device lies still); a test shakes it.
		public static Vector3 Acceleration { get; set; }

		public static void Step() { Player.Step(); }
		public static void Reset() { Player.Reset(); }

		public static GameObject[] AllRoots() { return Player.Roots.Where(g => !g.destroyed).ToArray(); }
	}
}
