// Stand-in for UnityEngine's yield instructions, Coroutine and AsyncOperation (headless engine replacement).
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		double until;
		public WaitForSecondsRealtime(float time) { until = Time.realTime + time; }
		public override bool keepWaiting { get { return Time.realTime < until - 1e-5; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour Owner;
		internal IEnumerator Root;
		internal string Method;
		internal readonly System.Collections.Generic.Stack<IEnumerator> Stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal bool Done;
		internal object Wait;
		internal int ReadyFrame;
		internal double ReadyTime;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone { get { return done; } }
		/// <summary>
		/// Setting this to false only stores the flag here; in Unity it keeps a scene load
		/// unfinished until it is set back to true.
		/// </summary>
		public bool allowSceneActivation { get; set; } = true;
		internal void Finish() { done = true; }
	}
	public class ResourceRequest : AsyncOperation
	{
		internal Object loaded;
		public Object asset { get { return loaded; } }
	}
}
