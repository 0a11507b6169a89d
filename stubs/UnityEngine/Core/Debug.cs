// Stand-in for UnityEngine's Debug (headless engine replacement): log lines go to HeadlessPlayer.LogWriter.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static readonly object gate = new object();
		static void Write(string kind, object message)
		{
			lock (gate) HeadlessPlayer.LogWriter?.Invoke("[" + kind + "] " + (message ?? "Null"));
		}
		public static void Log(object message) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogException(Exception exception) { Write("Error", exception); }
		/// <summary>
		/// Draws nothing here, unlike Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
	}
}
