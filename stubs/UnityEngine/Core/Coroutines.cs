// Engine internals (no Unity counterpart): the coroutine scheduler and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Coroutines
	{
		internal enum Phase { Fixed, Frame, End }
		static readonly List<Coroutine> all = new List<Coroutine>();
		static int fixedCount;
		static Phase? current;

		internal static void Reset() { all.Clear(); fixedCount = 0; }

		internal static Coroutine Start(MonoBehaviour m, string method, object arg)
		{
			MethodInfo mi = Player.FindMethod(m.GetType(), method);
			IEnumerator e = null;
			if (mi != null && typeof(IEnumerator).IsAssignableFrom(mi.ReturnType))
			{
				try { e = (IEnumerator)mi.Invoke(m, mi.GetParameters().Length == 0 ? null : new[] { arg }); }
				catch (TargetInvocationException x) { Debug.LogException(x.InnerException); return null; }
			}
			if (e == null) { Debug.LogError("Coroutine '" + method + "' couldn't be started!"); return null; }
			return Start(m, e, method);
		}

		internal static Coroutine Start(MonoBehaviour m, IEnumerator e, string method)
		{
			if (e == null) return null;
			if (m.destroyed || m.go == null || !m.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + m.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { Owner = m, Root = e, Method = method };
			c.Stack.Push(e);
			all.Add(c);
			Advance(c);
			return c;
		}

		internal static void Stop(MonoBehaviour m, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in all.ToArray())
				if (ReferenceEquals(c.Owner, m) && which(c)) { c.Done = true; all.Remove(c); }
		}

		static void Advance(Coroutine c)
		{
			while (!c.Done)
			{
				IEnumerator top = c.Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; c.Stack.Clear(); }
				if (c.Done) return;
				if (!more)
				{
					if (c.Stack.Count > 0) c.Stack.Pop();
					if (c.Stack.Count == 0) { Finish(c); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator sub && !(y is CustomYieldInstruction)) { c.Stack.Push(sub); continue; }
				c.Wait = y;
				c.ReadyFrame = Time.frameCount + 1;
				if (y is WaitForSeconds w) c.ReadyTime = Time.now + w.seconds;
				else if (y is WaitForFixedUpdate) c.ReadyFrame = fixedCount + (current == Phase.Fixed ? 0 : 1);
				else if (y is WaitForEndOfFrame) c.ReadyFrame = Time.frameCount + (Player.InFrame && current != Phase.End ? 0 : 1);
				return;
			}
		}

		// A coroutine waiting on this one resumes at once, as in Unity.
		static void Finish(Coroutine c)
		{
			c.Done = true;
			all.Remove(c);
			foreach (Coroutine w in all.ToArray())
				if (ReferenceEquals(w.Wait, c) && !w.Done) Advance(w);
		}

		static bool Ready(Coroutine c, Phase p)
		{
			object y = c.Wait;
			if (y is WaitForFixedUpdate) return p == Phase.Fixed && fixedCount >= c.ReadyFrame;
			if (y is WaitForEndOfFrame) return p == Phase.End && Time.frameCount >= c.ReadyFrame;
			if (p != Phase.Frame || Time.frameCount < c.ReadyFrame) return false;
			if (y is WaitForSeconds) return Time.now >= c.ReadyTime - 1e-6;
			if (y is AsyncOperation op) return op.isDone;
			if (y is Coroutine sub) return sub.Done;
			if (y is CustomYieldInstruction cy) return !cy.keepWaiting;
			return true;
		}

		internal static void Resume(Phase p)
		{
			if (p == Phase.Fixed) fixedCount++;
			current = p;
			try
			{
				foreach (Coroutine c in all.ToArray())
					if (!c.Done && !c.Owner.destroyed && Ready(c, p)) Advance(c);
			}
			finally { current = null; }
		}
	}

	internal static class Invokes
	{
		sealed class Entry { public MonoBehaviour M; public string Name; public double Due; public float Rate; }
		static readonly List<Entry> all = new List<Entry>();

		internal static void Reset() { all.Clear(); }
		internal static void Add(MonoBehaviour m, string name, float time, float rate) { all.Add(new Entry { M = m, Name = name, Due = Time.now + time, Rate = rate }); }
		internal static void Cancel(MonoBehaviour m, string name) { all.RemoveAll(e => ReferenceEquals(e.M, m) && (name == null || e.Name == name)); }

		internal static void Run()
		{
			foreach (Entry e in all.ToArray())
			{
				if (!all.Contains(e) || Time.now < e.Due - 1e-6) continue;
				if (e.Rate > 0) e.Due += e.Rate; else all.Remove(e);
				if (!e.M.destroyed && !Player.Call(e.M, e.Name, null, false)) Debug.LogError("Trying to Invoke method: " + e.M.GetType().Name + "." + e.Name + " couldn't be called.");
			}
		}
	}
}
