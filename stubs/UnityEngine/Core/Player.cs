// Engine internals (no Unity counterpart): object registry, activation, messages, destroy and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class Player
	{
		internal static readonly List<GameObject> Roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
		static readonly HashSet<MonoBehaviour> live = new HashSet<MonoBehaviour>(ReferenceEqualityComparer.Instance);
		static readonly HashSet<Object> dying = new HashSet<Object>(ReferenceEqualityComparer.Instance);
		static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static double fixedAccum;
		internal static bool InFrame;

		internal static void RemoveRef<T>(List<T> list, T item) where T : class
		{
			int i = list.FindIndex(x => ReferenceEquals(x, item));
			if (i >= 0) list.RemoveAt(i);
		}

		internal static void AddRoot(GameObject g) { g.sceneHandle = SceneManager.Creating; Roots.Add(g); }

		// Creates a child object without registering it as a root.
		internal static GameObject NewChild(string name, GameObject parent)
		{
			GameObject g = new GameObject(name, true) { isAsset = false, parentGo = parent, layer = parent.layer };
			parent.kids.Add(g);
			return g;
		}

		internal static void Reparent(GameObject g, GameObject p, bool worldStays)
		{
			if (g.destroyed || ReferenceEquals(p, g.parentGo)) return;
			for (GameObject a = p; a != null; a = a.parentGo)
				if (ReferenceEquals(a, g)) { Debug.LogError("Cannot parent " + g.name + " under its own child"); return; }
			Transform t = g.transform;
			Vector3 wp = t.position, ws = t.lossyScale;
			Quaternion wr = t.rotation;
			bool was = g.activeInHierarchy;
			GameObject oldRoot = t.root.gameObject;
			if (g.parentGo != null) RemoveRef(g.parentGo.kids, g); else RemoveRef(Roots, g);
			g.parentGo = p;
			if (p != null) { p.kids.Add(g); g.isAsset = false; g.ddol = false; }
			else { Roots.Add(g); g.sceneHandle = oldRoot.sceneHandle; g.ddol = oldRoot.ddol; g.isAsset = oldRoot.isAsset; }
			if (worldStays)
			{
				t.position = wp;
				t.rotation = wr;
				Vector3 ps = p != null ? p.transform.lossyScale : Vector3.one;
				g.lscale = new Vector3(ps.x == 0 ? ws.x : ws.x / ps.x, ps.y == 0 ? ws.y : ws.y / ps.y, ps.z == 0 ? ws.z : ws.z / ps.z);
			}
			ActivityChanged(g, was);
		}

		internal static Component AddComponent(GameObject g, Type t, HashSet<Type> path)
		{
			if (g == null || g.destroyed) return null;
			if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface)
			{
				Debug.LogError("AddComponent: " + t + " is not a concrete component type");
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(t))
			{
				if (!t.IsInstanceOfType(g.comps[0])) g.comps[0] = Create(t, g);
				return g.comps[0];
			}
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.m_Type0 != null && !r.m_Type0.IsAbstract && !g.comps.Any(c => r.m_Type0.IsInstanceOfType(c))) AddComponent(g, r.m_Type0, path);
			Component comp;
			try { comp = Create(t, g); }
			catch (Exception e) { Debug.LogException(e is TargetInvocationException ? e.InnerException : e); return null; }
			g.comps.Add(comp);
			// The path up also holds the components of the object and its parents: a field of such a type is a back reference, left null.
			if (path == null)
			{
				path = new HashSet<Type>();
				for (GameObject a = g; a != null; a = a.parentGo) foreach (Component x in a.comps) if (!Filler.IsEngine(x.GetType())) path.Add(x.GetType());
			}
			if (!Filler.IsEngine(t)) Filler.Fill(comp, path);
			if (comp is MonoBehaviour m)
			{
				Behaviours.Add(m);
				if (g.activeInHierarchy) Wake(m);
			}
			return comp;
		}

		internal static Component Create(Type t, GameObject g)
		{
			Component c = (Component)Activator.CreateInstance(t, true);
			c.go = g;
			return c;
		}

		internal static void ActivityChanged(GameObject g, bool was)
		{
			bool now = g.activeInHierarchy;
			if (was == now) return;
			if (now) Activate(g); else Deactivate(g);
		}
		internal static void Activate(GameObject g)
		{
			foreach (Component c in g.comps.ToArray())
				if (c is MonoBehaviour m && ReferenceEquals(m.go, g) && !m.destroyed && g.activeInHierarchy) Wake(m);
			foreach (GameObject k in g.kids.ToArray())
				if (k.selfActive && k.activeInHierarchy && ReferenceEquals(k.parentGo, g)) Activate(k);
		}
		static void Deactivate(GameObject g)
		{
			foreach (Component c in g.comps.ToArray())
				if (c is MonoBehaviour m) { Disable(m); Coroutines.Stop(m, x => true); }
			foreach (GameObject k in g.kids.ToArray())
				if (k.selfActive) Deactivate(k);
		}
		static void Wake(MonoBehaviour m)
		{
			if (!m.awoken) { m.awoken = true; Call(m, "Awake", null, false); }
			Enable(m);
		}
		static void Enable(MonoBehaviour m)
		{
			if (m.on && !m.destroyed && m.go.activeInHierarchy && live.Add(m)) Call(m, "OnEnable", null, false);
		}
		static void Disable(MonoBehaviour m)
		{
			if (live.Remove(m)) Call(m, "OnDisable", null, false);
		}
		internal static void EnabledChanged(Behaviour b)
		{
			if (b is MonoBehaviour m && m.awoken) { if (m.on) Enable(m); else Disable(m); }
		}

		// The most derived method of that name with no parameter (arity 0) or at most one (arity -1), private ones too.
		internal static MethodInfo FindMethod(Type t, string name, int arity = -1)
		{
			if (methods.TryGetValue((t, name + arity), out MethodInfo mi)) return mi;
			for (Type x = t; x != null && mi == null && x != typeof(MonoBehaviour); x = x.BaseType)
				mi = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(k => k.Name == name && k.GetParameters().Length <= (arity < 0 ? 1 : arity) && !k.IsGenericMethodDefinition);
			return methods[(t, name + arity)] = mi;
		}

		// Calls a message method (private or public) if the behaviour has one; an IEnumerator result runs as a coroutine.
		internal static bool Call(MonoBehaviour m, string name, object arg, bool startCoroutine = true)
		{
			MethodInfo mi = FindMethod(m.GetType(), name, startCoroutine || arg != null ? -1 : 0);
			if (mi == null) return false;
			try
			{
				object r = mi.Invoke(m, mi.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e && (startCoroutine || name == "Start")) m.StartCoroutine(e);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return true;
		}

		internal static void QueueDestroy(Object o, float t) { destroyQueue.Add((o, Time.now + t)); }

		internal static void DestroyNow(Object o)
		{
			if (o is null || o.destroyed || !dying.Add(o)) return;
			try
			{
				if (o is GameObject g)
				{
					if (g.activeInHierarchy) Deactivate(g);
					List<GameObject> tree = g.Tree().ToList();
					foreach (GameObject x in tree)
						foreach (MonoBehaviour m in x.comps.OfType<MonoBehaviour>().ToArray()) Retire(m);
					if (g.parentGo != null) RemoveRef(g.parentGo.kids, g); else RemoveRef(Roots, g);
					foreach (GameObject x in tree) { foreach (Component c in x.comps) c.destroyed = true; x.destroyed = true; }
				}
				else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
				else if (o is Component c)
				{
					if (c is MonoBehaviour m) { Disable(m); Retire(m); }
					if (c.go != null) RemoveRef(c.go.comps, c);
					c.destroyed = true;
				}
				else o.destroyed = true;
			}
			finally { dying.Remove(o); }
		}
		static void Retire(MonoBehaviour m)
		{
			Coroutines.Stop(m, x => true);
			Invokes.Cancel(m, null);
			if (m.awoken) Call(m, "OnDestroy", null, false);
			live.Remove(m);
			RemoveRef(Behaviours, m);
		}

		static void Starts()
		{
			foreach (MonoBehaviour m in Behaviours.ToArray())
				if (!m.started && !m.destroyed && m.isActiveAndEnabled && live.Contains(m) && !Doomed(m)) { m.started = true; Call(m, "Start", null, false); }
		}

		// Destroyed this frame (e.g. a duplicate singleton in its Awake): Unity never starts it.
		static bool Doomed(MonoBehaviour m)
		{
			foreach (var d in destroyQueue)
				if (d.due <= Time.now + 1e-6)
					for (GameObject a = m.go; a != null; a = a.parentGo)
						if (ReferenceEquals(d.obj, a) || ReferenceEquals(d.obj, m)) return true;
			return false;
		}

		static void Each(string name, bool start)
		{
			foreach (MonoBehaviour m in Behaviours.ToArray())
			{
				if (m.destroyed || !m.isActiveAndEnabled || !live.Contains(m)) continue;
				if (!m.started)
				{
					if (!start || Doomed(m)) continue;
					m.started = true;
					Call(m, "Start", null, false);
					if (m.destroyed || !m.isActiveAndEnabled) continue;
				}
				if (FindMethod(m.GetType(), name, 0) != null) Call(m, name, null, false);
			}
		}

		internal static void Step()
		{
			if (InFrame) return;
			InFrame = true;
			try
			{
				// Every frame lasts exactly FrameStep seconds of real time and FrameStep times
				// timeScale of game time, unlike Unity, which measures each frame from the clock.
				float step = HeadlessPlayer.FrameStep, dt = step * Time.timeScale;
				Time.frameCount++;
				Time.now += dt;
				Time.realTime += step;
				SceneManager.RunPending(true);
				Starts();
				fixedAccum += dt;
				// Fixed steps catch up with no cap like Unity's Time.maximumDeltaTime; the 1e-6
				// slack keeps rounding in the running sum from skipping a step.
				while (Time.fixedDeltaTime > 0 && fixedAccum >= Time.fixedDeltaTime - 1e-6)
				{
					fixedAccum -= Time.fixedDeltaTime;
					Time.deltaTime = Time.fixedDeltaTime;
					Each("FixedUpdate", true);
					PhysicsWorld.FixedStep();
					Coroutines.Resume(Coroutines.Phase.Fixed);
				}
				Time.deltaTime = dt;
				Each("Update", true);
				Coroutines.Resume(Coroutines.Phase.Frame);
				Invokes.Run();
				Each("LateUpdate", false);
				// OnGUI runs once per frame here with no GUI event, while Unity may call it
				// several times per frame, once for each event.
				Each("OnGUI", false);
				Coroutines.Resume(Coroutines.Phase.End);
				for (int pass = 0; pass < 10; pass++)
				{
					var due = destroyQueue.Where(d => d.due <= Time.now + 1e-6).ToList();
					if (due.Count == 0) break;
					destroyQueue.RemoveAll(d => d.due <= Time.now + 1e-6);
					foreach (var d in due) DestroyNow(d.obj);
				}
				SceneManager.RunPending(false);
			}
			finally { InFrame = false; }
		}

		internal static void Reset()
		{
			foreach (GameObject g in Roots.ToArray()) DestroyNow(g);
			Roots.Clear();
			Behaviours.Clear();
			live.Clear();
			destroyQueue.Clear();
			Coroutines.Reset();
			Invokes.Reset();
			Time.Reset();
			fixedAccum = 0;
			SceneManager.Reset();
			Resources.Reset();
			PlayerPrefs.Forget();
			PhysicsWorld.Reset();
			HeadlessGui.Reset();
			HeadlessUi.Reset();
			HeadlessPlayer.QuitRequested = false;
		}
	}
}
