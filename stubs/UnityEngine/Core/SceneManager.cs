// Stand-in for UnityEngine.SceneManagement (headless engine replacement): scenes are builder callbacks the host registers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0 }

	public struct Scene
	{
		internal readonly int handle;
		internal Scene(int handle) { this.handle = handle; }
		SceneManager.Info I { get { return SceneManager.InfoOf(handle); } }
		public string name { get { return I?.Name; } }
		public int buildIndex { get { return I?.Index ?? -1; } }
		public override bool Equals(object o) { return o is Scene s && s.handle == handle; }
		public override int GetHashCode() { return handle; }
	}

	public static class SceneManager
	{
		internal sealed class Info { public int Handle, Index; public string Name; public bool Loaded; }
		static readonly Dictionary<string, (int index, Action build)> registered = new Dictionary<string, (int, Action)>();
		static readonly List<Info> scenes = new List<Info>();
		static readonly List<(AsyncOperation op, string name)> pending = new List<(AsyncOperation, string)>();
		static int nextHandle, active;
		internal static int Creating;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;

		static SceneManager() { Reset(); }
		internal static void Reset()
		{
			scenes.Clear();
			pending.Clear();
			sceneLoaded = null;
			sceneUnloaded = null;
			scenes.Add(new Info { Handle = -1, Index = -1, Name = "DontDestroyOnLoad", Loaded = true });
			scenes.Add(new Info { Handle = nextHandle = 1, Index = -1, Name = "Untitled", Loaded = true });
			active = Creating = 1;
		}
		internal static Info InfoOf(int handle) { return scenes.FirstOrDefault(s => s.Handle == handle); }

		public static void RegisterScene(string name, int buildIndex, Action build) { registered[name] = (buildIndex, build); }
		public static Scene GetActiveScene() { return new Scene(active); }

		static string NameOf(int index) { return registered.FirstOrDefault(kv => kv.Value.index == index).Key; }
		public static void LoadScene(int sceneBuildIndex) { LoadScene(NameOf(sceneBuildIndex) ?? "#" + sceneBuildIndex); }
		public static void LoadScene(string sceneName)
		{
			// Called outside a frame, the scene loads at once; Unity always defers LoadScene to
			// the next frame.
			if (Player.InFrame) pending.Add((null, sceneName)); else Load(sceneName);
		}
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation();
			pending.Add((op, sceneName));
			return op;
		}

		// Runs the loads asked for: at frame start (async ones, when allowed) and at frame end (LoadScene from a frame).
		internal static void RunPending(bool frameStart)
		{
			foreach (var p in pending.ToArray())
			{
				// An async load whose allowSceneActivation is set completes entirely at the next
				// frame start, unlike Unity, which spreads it over frames; LoadScene calls made
				// during a frame run at that frame's end.
				if (frameStart ? (p.op == null || !p.op.allowSceneActivation) : p.op != null) continue;
				pending.Remove(p);
				Load(p.name);
				p.op?.Finish();
			}
		}

		static void Load(string name)
		{
			if (name == null || !registered.TryGetValue(name, out var reg))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject g in Player.Roots.ToArray()) if (!g.ddol) Player.DestroyNow(g);
			foreach (Info old in scenes.Where(s => s.Handle > 0 && s.Loaded).ToList())
			{
				old.Loaded = false;
				sceneUnloaded?.Invoke(new Scene(old.Handle));
			}
			Info info = new Info { Handle = ++nextHandle, Index = reg.index, Name = name, Loaded = true };
			scenes.Add(info);
			active = Creating = info.Handle;
			try { reg.build?.Invoke(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { Creating = info.Handle; }
			sceneLoaded?.Invoke(new Scene(info.Handle), LoadSceneMode.Single);
		}
	}
}
