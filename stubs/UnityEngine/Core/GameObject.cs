// Stand-in for UnityEngine's GameObject (headless engine replacement): the object tree, activity, components, find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal readonly List<GameObject> kids = new List<GameObject>();
		internal GameObject parentGo;
		internal Vector3 lpos = Vector3.zero, lscale = Vector3.one;
		internal Quaternion lrot = Quaternion.identity;
		internal bool selfActive = true, isAsset, ddol;
		internal int sceneHandle;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			comps.Add(new Transform { go = this });
			if (!asset) Player.AddRoot(this);
		}

		public Transform transform { get { return (Transform)comps[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy { get { return !destroyed && selfActive && (parentGo == null ? !isAsset : parentGo.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (selfActive == value || destroyed) return;
			bool was = activeInHierarchy;
			selfActive = value;
			Player.ActivityChanged(this, was);
		}
		public void SetActiveRecursively(bool state) { foreach (GameObject g in Tree().ToList()) g.SetActive(state); }

		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (GameObject k in kids.ToArray()) foreach (GameObject g in k.Tree()) yield return g;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) { return Player.AddComponent(this, componentType, null); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		/// <summary>
		/// When nothing matches, a concrete Component type is added and returned here, unlike
		/// Unity, which returns null; GetComponent&lt;T&gt; and Component.GetComponent go through
		/// this too.
		/// </summary>
		public Component GetComponent(Type type)
		{
			if (destroyed) return null;
			Component c = comps.FirstOrDefault(x => type.IsInstanceOfType(x));
			// Not when the object already holds another kind of T's abstract project base (PoolTick vs AttackPoolTick): a presence check then sees null.
			Type b = type.BaseType;
			if (c == null && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
				&& !(b != null && b.IsAbstract && !Filler.IsEngine(b) && comps.Any(x => b.IsInstanceOfType(x))))
				c = AddComponent(type);
			return c;
		}
		public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}
		void Collect<T>(List<T> list, bool inactive)
		{
			if (!inactive && !activeInHierarchy) return;
			list.AddRange(comps.OfType<T>());
			foreach (GameObject k in kids) k.Collect(list, inactive);
		}
		public T GetComponentInParent<T>() { return GetComponentsInParent<T>(false).FirstOrDefault(); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			for (GameObject g = this; g != null; g = g.parentGo)
				if (includeInactive || g.activeInHierarchy) list.AddRange(g.comps.OfType<T>());
			return list.ToArray();
		}

		public void SendMessage(string methodName, object value)
		{
			if (!activeInHierarchy) return;
			bool any = false;
			foreach (MonoBehaviour m in comps.OfType<MonoBehaviour>().ToArray()) any |= Player.Call(m, methodName, value, true);
			if (!any) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			string path = name.TrimStart('/');
			foreach (GameObject r in Player.Roots.ToArray())
			{
				if (!r.activeInHierarchy) continue;
				if (path.Contains('/'))
				{
					int i = path.IndexOf('/');
					if (r.name != path.Substring(0, i)) continue;
					Transform t = r.transform.Find(path.Substring(i + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				else
				{
					GameObject g = r.Tree().FirstOrDefault(x => x.name == path && x.activeInHierarchy);
					if (g != null) return g;
				}
			}
			return null;
		}
	}
}
