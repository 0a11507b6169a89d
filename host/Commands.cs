// The host's typed commands (click, type, drag, wait, show, quit): a player's hands and eyes on the headless game.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

public class Commands
{
	public bool Quit { get; private set; }
	// Real time slept per frame, so replies over loopback TCP arrive while frames run.
	public int SleepMsPerFrame { get; set; } = 2;

	public void Execute(string line, TextWriter output)
	{
		string[] p = (line ?? "").Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (p.Length == 0 || p[0].StartsWith("#")) return;
		string arg = p.Length > 1 ? p[1].Trim() : "";
		string[] w = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		GameObject go;
		switch (p[0])
		{
			case "click":
				go = Find(arg);
				Report(output, go != null ? HeadlessUi.Click(go) : HeadlessGui.Click(arg), "click", arg);
				Run(0.1f);
				break;
			case "type":
				string path = w.Length > 0 ? w[0] : "", text = arg.Length > path.Length ? arg.Substring(path.Length + 1) : "";
				go = Find(path);
				Report(output, go != null ? HeadlessUi.Type(go, text) : HeadlessGui.Type(path, text), "type into", path);
				Run(0.1f);
				break;
			case "drag":
				float dx, dy;
				if (w.Length < 3 || !float.TryParse(w[w.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out dx)
					|| !float.TryParse(w[w.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out dy)) goto default;
				path = string.Join(" ", w.Take(w.Length - 2));
				go = Find(path);
				// The finger moves there over 5 frames and rests 0.5 s before it lifts (a held joystick steers meanwhile).
				bool dragged = go != null;
				for (int i = 0; i < 5 && dragged; i++)
				{
					dragged = HeadlessUi.Drag(go, new Vector2(dx, dy) / 5, true);
					Run(0.02f);
				}
				Run(0.5f);
				HeadlessUi.Release();
				Report(output, dragged, "drag", path);
				Run(0.1f);
				break;
			case "wait":
				float s;
				if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out s)) goto default;
				Run(s);
				break;
			case "show":
				if (arg == "")
				{
					foreach (GameObject r in HeadlessPlayer.AllRoots()) Show(r.transform, 0, output);
					output.WriteLine("IMGUI: " + string.Join(" ", HeadlessGui.LastFrameControls));
				}
				else if ((go = Find(arg)) != null) Show(go.transform, 0, output);
				else output.WriteLine("no object " + arg);
				break;
			case "accel":
				float[] a = w.Select(v => float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
				if (a.Length != 3 || a.Any(float.IsNaN)) goto default;
				HeadlessPlayer.Acceleration = new Vector3(a[0], a[1], a[2]);
				break;
			case "quit":
				Quit = true;
				break;
			default:
				output.WriteLine("? commands: click PATH | type PATH TEXT | drag PATH DX DY | accel X Y Z | wait SECONDS | show [PATH] | quit");
				break;
		}
	}

	// Runs frames for that much simulated time (stops early when the game quits).
	public void Run(float seconds)
	{
		int frames = (int)Math.Ceiling(seconds / HeadlessPlayer.FrameStep - 1e-4);
		for (int i = 0; i < frames && !Quit; i++)
		{
			HeadlessPlayer.Step();
			if (SleepMsPerFrame > 0) Thread.Sleep(SleepMsPerFrame);
			Quit = HeadlessPlayer.QuitRequested;
		}
	}

	// An active object by path (GameObject.Find), else any object by its path from a root. "NAME#N" in a path
	// is the Nth object of that name there (rows are clones of one name), as `show` lists them.
	public static GameObject Find(string path)
	{
		if (path.Contains('#')) return FindNth(path);
		GameObject go = path == "" ? null : GameObject.Find(path);
		if (go != null) return go;
		string[] s = path.Trim('/').Split('/', 2);
		foreach (GameObject r in HeadlessPlayer.AllRoots().Where(r => r.name == s[0]))
		{
			Transform t = s.Length == 1 ? r.transform : r.transform.Find(s[1]);
			if (t != null) return t.gameObject;
		}
		return null;
	}

	static GameObject FindNth(string path)
	{
		GameObject found = null;
		foreach (string part in path.Trim('/').Split('/'))
		{
			int hash = part.LastIndexOf('#'), n = 0;
			bool nth = hash >= 0 && int.TryParse(part.Substring(hash + 1), out n) && n > 0;
			string name = nth ? part.Substring(0, hash) : part;
			found = Level(found).Where(g => g.name == name).Skip(nth ? n - 1 : 0).FirstOrDefault();
			if (found == null) return null;
		}
		return found;
	}

	// The roots, or the children of an object.
	static System.Collections.Generic.IEnumerable<GameObject> Level(GameObject parent)
	{
		return parent == null ? HeadlessPlayer.AllRoots() : Enumerable.Range(0, parent.transform.childCount).Select(i => parent.transform.GetChild(i).gameObject);
	}

	static void Report(TextWriter output, bool ok, string what, string path)
	{
		output.WriteLine(ok ? what + " " + path : "cannot " + what + " " + path);
	}

	static void Show(Transform t, int depth, TextWriter output)
	{
		if (!t.gameObject.activeInHierarchy) return;
		string d = HeadlessUi.Describe(t.gameObject);
		int n = Level(t.parent == null ? null : t.parent.gameObject).TakeWhile(g => g != t.gameObject).Count(g => g.name == t.name) + 1;
		output.WriteLine(new string(' ', depth * 2) + t.name + (n > 1 ? "#" + n : "") + (d == "" ? "" : "  " + d));
		for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1, output);
	}
}
