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
		public static void Log(object message, Object context) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogWarning(object message, Object context) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogError(object message, Object context) { Write("Error", message); }
		public static void LogFormat(string format, params object[] args) { Write("Log", string.Format(format, args)); }
		public static void LogWarningFormat(string format, params object[] args) { Write("Warning", string.Format(format, args)); }
		public static void LogErrorFormat(string format, params object[] args) { Write("Error", string.Format(format, args)); }
		public static void LogException(Exception exception) { Write("Error", exception); }
		public static void LogException(Exception exception, Object context) { Write("Error", exception); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
	}
}
