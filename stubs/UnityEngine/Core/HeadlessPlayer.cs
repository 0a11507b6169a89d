// Engine-only extra (no Unity counterpart): the headless player loop and settings for the host and tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class HeadlessPlayer
	{
		public static float FrameStep { get; set; } = 0.02f;
		public static Action<string> LogWriter { get; set; } = Console.WriteLine;
		public static string PersistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "HeadlessPlayer");
		public static RuntimePlatform Platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static string ResourcesRoot { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
		// GetComponent<T>() adds a missing concrete T (the scene stand-in rule); false gives Unity's null.
		public static bool AutoAddOnGetComponent { get; set; } = true;
		public static bool QuitRequested { get; internal set; }
		// The accelerometer reading Input.acceleration gives (zero: the device lies still); a test shakes it.
		public static Vector3 Acceleration { get; set; }

		public static void Step() { Player.Step(); }
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameStep - 1e-4);
			for (int i = 0; i < frames; i++) Player.Step();
		}
		public static void Reset() { Player.Reset(); }

		// Sends OnApplicationFocus(!paused) and OnApplicationPause(paused) to every active behaviour.
		public static void SetPaused(bool paused)
		{
			foreach (MonoBehaviour m in Player.Behaviours.ToArray())
				if (m.isActiveAndEnabled) { Player.Call(m, "OnApplicationFocus", !paused, false); Player.Call(m, "OnApplicationPause", paused, false); }
		}

		public static GameObject[] AllRoots() { return Player.Roots.Where(g => !g.destroyed).ToArray(); }
		public static string PathOf(Transform t)
		{
			List<string> names = new List<string>();
			for (GameObject g = t?.gameObject; g != null; g = g.parentGo) names.Insert(0, g.name);
			return string.Join("/", names);
		}
	}
}
