// Stand-in for UnityEngine's Component and Behaviour (headless engine replacement).

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go?.transform; } }
		public override string name { get { return go?.name; } set { if (go != null) go.name = value; } }
		public string tag { get { return go.tag; } }
		public bool CompareTag(string tag) { return go.tag == tag; }

		/// <summary>
		/// Goes through GameObject.GetComponent, so a missing component may be added, unlike Unity,
		/// which returns null.
		/// </summary>
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool on = true;
		public bool enabled
		{
			get { return on; }
			set { if (on == value) return; on = value; Player.EnabledChanged(this); }
		}
		public bool isActiveAndEnabled { get { return on && go != null && go.activeInHierarchy; } }
	}
}
