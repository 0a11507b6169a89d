// Stand-in for UnityEngine's Application, RuntimePlatform and NetworkReachability (headless engine replacement).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor = 7, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		public static RuntimePlatform platform { get { return HeadlessPlayer.Platform; } }
		public static string persistentDataPath { get { Directory.CreateDirectory(HeadlessPlayer.PersistentDataPath); return HeadlessPlayer.PersistentDataPath; } }
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string streamingAssetsPath { get { return Path.Combine(HeadlessPlayer.ResourcesRoot, "StreamingAssets"); } }
		/// <summary>
		/// Fixed here; Unity reports the device's real reachability.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		/// <summary>
		/// Logs and flags; a Unity player exits.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); HeadlessPlayer.QuitRequested = true; }
	}
}
