// Stand-in for UnityEngine's Transform and RectTransform (headless engine replacement): a view of the GameObject tree.
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable
	{
		GameObject P { get { return go.parentGo; } }

		public Transform parent { get { return P?.transform; } set { SetParent(value, true); } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays) { Player.Reparent(go, p?.go, worldPositionStays); }
		public Transform root { get { GameObject g = go; while (g.parentGo != null) g = g.parentGo; return g.transform; } }
		public int childCount { get { return go.kids.Count; } }
		public int GetChildCount() { return go.kids.Count; }
		public Transform GetChild(int index) { return go.kids[index].transform; }
		public IEnumerator GetEnumerator() { return go.kids.Select(k => k.transform).ToList().GetEnumerator(); }
		public Transform Find(string n)
		{
			GameObject g = go;
			foreach (string part in n.Split('/'))
				if ((g = g.kids.FirstOrDefault(k => k.name == part)) == null) return null;
			return g.transform;
		}
		public bool IsChildOf(Transform p) { for (GameObject g = go; g != null; g = g.parentGo) if (g == p?.go) return true; return false; }
		System.Collections.Generic.List<GameObject> Siblings { get { return P != null ? P.kids : Player.Roots; } }
		public void SetSiblingIndex(int index) { var s = Siblings; s.Remove(go); s.Insert(Mathf.Clamp(index, 0, s.Count), go); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public Vector3 localPosition { get { return go.lpos; } set { go.lpos = value; } }
		public Quaternion localRotation { get { return go.lrot; } set { go.lrot = value; } }
		public Vector3 localScale { get { return go.lscale; } set { go.lscale = value; } }
		public Vector3 position
		{
			get { return P != null ? P.transform.TransformPoint(go.lpos) : go.lpos; }
			set { go.lpos = P != null ? P.transform.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return P != null ? P.transform.rotation * go.lrot : go.lrot; }
			set { go.lrot = P != null ? Quaternion.Inverse(P.transform.rotation) * value : value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// Scales multiply axis by axis, ignoring any rotation between parent and child, so a
		/// rotated parent with non-uniform scale gives a different lossyScale than Unity.
		/// </summary>
		public Vector3 lossyScale { get { return P != null ? Vector3.Scale(P.transform.lossyScale, go.lscale) : go.lscale; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 l = go.lpos + go.lrot * Vector3.Scale(go.lscale, p);
			return P != null ? P.transform.TransformPoint(l) : l;
		}
		public Vector3 InverseTransformPoint(Vector3 w)
		{
			Vector3 q = Quaternion.Inverse(go.lrot) * ((P != null ? P.transform.InverseTransformPoint(w) : w) - go.lpos);
			Vector3 s = go.lscale;
			return new Vector3(s.x == 0 ? 0 : q.x / s.x, s.y == 0 ? 0 : q.y / s.y, s.z == 0 ? 0 : q.z / s.z);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
		}
		public void Rotate(Vector3 eulers, Space relativeTo) { Turn(Quaternion.Euler(eulers), relativeTo); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo) { Turn(Quaternion.AngleAxis(angle, axis), relativeTo); }
		void Turn(Quaternion q, Space relativeTo)
		{
			if (relativeTo == Space.Self) go.lrot = go.lrot * q; else rotation = q * rotation;
		}
		public void Translate(Vector3 translation, Space relativeTo) { position += relativeTo == Space.Self ? TransformDirection(translation) : translation; }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		/// <summary>
		/// This is just the x and y of localPosition, with no anchors or pivot, unlike Unity, where
		/// anchoredPosition is measured from the anchor reference point.
		/// </summary>
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
	}
}
