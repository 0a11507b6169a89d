// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUIStyle) driven headlessly through HeadlessGui.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public class GUIStyle
	{
		public int fontSize { get; set; }
	}

	public static class GUI
	{
		public static bool Button(Rect position, string text) { return HeadlessGui.Pressed("[" + text + "]", text); }
		public static bool Toggle(Rect position, bool value, string text)
		{
			return HeadlessGui.Pressed("[" + text + "] " + (value ? "on" : "off"), text) ? !value : value;
		}
		public static string TextField(Rect position, string text) { return HeadlessGui.Field(text); }
	}

	// Host side of IMGUI (OnGUI is assumed to run once a frame): what OnGUI drew, and clicks/typing for the next OnGUI pass.
	public static class HeadlessGui
	{
		static readonly Dictionary<string, int> clicks = new Dictionary<string, int>(), typedAt = new Dictionary<string, int>();
		static readonly Dictionary<string, string> typed = new Dictionary<string, string>();
		static List<string> drawn = new List<string>();
		static int frame = -10, fieldIndex;

		// Controls drawn in the latest frame (or the one before): "[label]" buttons, "[label] on|off" toggles,
		// "fieldN: value" text fields, N = the field's draw order within the frame.
		public static IReadOnlyList<string> LastFrameControls { get { return frame >= Time.frameCount - 1 ? drawn : new List<string>(); } }
		// Queues a click on the button/toggle with that label; it is used by the next OnGUI pass that draws it, else dropped
		// after a frame. False if the label was not drawn lately.
		public static bool Click(string label) { clicks[label] = Time.frameCount; return Drawn("[" + label + "]"); }
		// Queues text for a text field named "fieldN" (or "N"), the same way.
		public static bool Type(string field, string text)
		{
			string key = field.StartsWith("field") ? field : "field" + field;
			typed[key] = text ?? "";
			typedAt[key] = Time.frameCount;
			return Drawn(key + ":");
		}
		public static void Reset() { clicks.Clear(); typed.Clear(); typedAt.Clear(); drawn = new List<string>(); frame = -10; }

		static bool Drawn(string prefix) { foreach (string c in LastFrameControls) if (c.StartsWith(prefix)) return true; return false; }
		static void Sync()
		{
			int f = Time.frameCount;
			if (frame == f) return;
			frame = f;
			drawn = new List<string>();
			fieldIndex = 0;
			foreach (string k in new List<string>(clicks.Keys)) if (clicks[k] < f - 1) clicks.Remove(k);
			foreach (string k in new List<string>(typedAt.Keys)) if (typedAt[k] < f - 1) { typedAt.Remove(k); typed.Remove(k); }
		}
		internal static bool Pressed(string desc, string label)
		{
			Sync();
			drawn.Add(desc);
			return clicks.Remove(label);
		}
		internal static string Field(string text)
		{
			Sync();
			string key = "field" + fieldIndex++;
			if (typed.TryGetValue(key, out string t)) { typed.Remove(key); typedAt.Remove(key); text = t; }
			drawn.Add(key + ": " + text);
			return text;
		}
	}
}
