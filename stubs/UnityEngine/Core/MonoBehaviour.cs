// Stand-in for UnityEngine's MonoBehaviour (headless engine replacement): messages, coroutines, Invoke.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) { return Coroutines.Start(this, methodName, value); }
		public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, x => x.Root == routine); }
		public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, x => x == routine); }
		public void StopCoroutine(string methodName) { Coroutines.Stop(this, x => x.Method == methodName); }
		public void StopAllCoroutines() { Coroutines.Stop(this, x => true); }

		public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Invokes.Add(this, methodName, time, repeatRate); }
		public void CancelInvoke(string methodName) { Invokes.Cancel(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
