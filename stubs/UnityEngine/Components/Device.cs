// Stand-in for UnityEngine's Input, Screen, SystemInfo and QualitySettings (headless engine replacement).
// No device input but a settable accelerometer (HeadlessPlayer.Acceleration), a 1920x1080 screen, a device id derived from the data folder.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public class Input
	{
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static Vector3 acceleration { get { return HeadlessPlayer.Acceleration; } }
		public static float GetAxis(string axisName) { return 0f; }
		public static bool GetButton(string buttonName) { return false; }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
	}

	public static class Screen
	{
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

	public static class SystemInfo
	{
		// Stable for a data folder: the first 32 hex digits of the SHA-1 of its full path.
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] h = SHA1.HashData(Encoding.UTF8.GetBytes(Path.GetFullPath(Application.persistentDataPath ?? ".")));
				return Convert.ToHexString(h, 0, 16).ToLowerInvariant();
			}
		}
	}

	public static class QualitySettings
	{
		public static void SetQualityLevel(int index) { }
	}
}
