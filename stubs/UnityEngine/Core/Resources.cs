// Stand-in for UnityEngine's Resources (headless engine replacement): text files under HeadlessPlayer.ResourcesRoot, blank placeholders for art and prefabs.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] exts = { ".json", ".txt", ".bytes", ".csv", ".xml", "" };
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		internal static void Reset() { cache.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type t = systemTypeInstance ?? typeof(Object);
			string key = t.FullName + "|" + path;
			if (cache.TryGetValue(key, out Object hit) && hit) return hit;
			string asset = path.Substring(path.LastIndexOf('/') + 1);
			Object o = null;
			if (t.IsAssignableFrom(typeof(TextAsset)))
				foreach (string e in exts)
				{
					string f = Path.Combine(HeadlessPlayer.ResourcesRoot, path + e);
					if (File.Exists(f)) { o = new TextAsset(File.ReadAllBytes(f)) { name = asset }; break; }
				}
			if (o == null && t != typeof(TextAsset))
			{
				// A missing prefab or component asset still gives a new blank object named after
				// the last path part, unlike Unity, which returns null.
				if (t == typeof(Object) || t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
				{
					GameObject prefab = new GameObject(asset, true);
					o = t == typeof(Object) || t == typeof(GameObject) ? prefab : (Object)prefab.GetComponent(t);
				}
				else if (!t.IsAbstract) o = Filler.NewAsset(t, asset);
			}
			if (o == null) Debug.LogWarning("Resources.Load: nothing at '" + path + "' as " + t.Name);
			else cache[key] = o;
			return o;
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			// The request is complete when it is returned, unlike Unity, where it finishes over
			// later frames.
			ResourceRequest r = new ResourceRequest { loaded = Load(path, type) };
			r.Finish();
			return r;
		}
	}
}
