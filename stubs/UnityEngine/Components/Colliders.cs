// Stand-in for UnityEngine's Collider, SphereCollider, BoxCollider, CharacterController and Rigidbody (headless engine replacement).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}

	public class Collider : Component
	{
		internal static readonly List<Collider> All = new List<Collider>();

		public Collider() { All.Add(this); }

		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Bounds bounds { get { return WorldShape().Bounds(); } }
		public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

		internal bool Live { get { return this != null && enabled && gameObject != null && gameObject.activeInHierarchy; } }
		internal float MaxScale(Vector3 s, int skip)
		{
			float m = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (i != skip)
				{
					m = Mathf.Max(m, Mathf.Abs(i == 0 ? s.x : i == 1 ? s.y : s.z));
				}
			}
			return m;
		}
		// The collider's shape in world space; a bare Collider is a point.
		internal virtual Shape WorldShape() { return Shape.Capsule(transform.position, transform.position, 0f); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override Shape WorldShape()
		{
			Vector3 c = transform.TransformPoint(center);
			return Shape.Capsule(c, c, radius * MaxScale(transform.lossyScale, -1));
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Shape WorldShape()
		{
			Vector3 s = transform.lossyScale;
			return Shape.Box(transform.TransformPoint(center), transform.rotation, Vector3.Scale(size * 0.5f, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))));
		}
	}

	public class CharacterController : Collider
	{
		/// <summary>
		/// Fixed here; Unity's skinWidth is settable, 0.08 by default.
		/// </summary>
		private const float Skin = 0.01f;

		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public bool isGrounded { get; private set; }
		public float stepOffset { get; set; } = 0.3f;

		// Upright capsule in world space, whatever the object's rotation.
		internal override Shape WorldShape()
		{
			Vector3 s = transform.lossyScale;
			float r = radius * MaxScale(s, 1);
			float h = Mathf.Max(height * Mathf.Abs(s.y) * 0.5f - r, 0f);
			Vector3 c = transform.TransformPoint(center);
			return Shape.Capsule(c - Vector3.up * h, c + Vector3.up * h, r);
		}

		// Moves along motion, stopped by the non-trigger colliders in the way (slides once along a side hit).
		public CollisionFlags Move(Vector3 motion)
		{
			if (!Live)
			{
				Debug.LogError("CharacterController.Move called on inactive controller");
				return CollisionFlags.None;
			}
			Vector3 n;
			CollisionFlags f = CollisionFlags.None;
			Vector3 h = new Vector3(motion.x, 0f, motion.z);
			if (h.sqrMagnitude > 0f && Sweep(h, out n, out h) && !Step(h))
			{
				// No OnControllerColliderHit is sent for this or any hit, unlike Unity's Move.
				f |= CollisionFlags.Sides;
				// The slide stays horizontal and there is no slopeLimit, so a ramp is climbed only
				// by stepOffset; Unity's controller walks up slopes under its slopeLimit (45 by
				// default).
				n.y = 0f;
				Vector3 slide = h - Vector3.Project(h, n);
				if (slide.sqrMagnitude > 1E-10f && Sweep(slide, out n, out slide))
				{
					f |= CollisionFlags.Sides;
				}
			}
			Vector3 v = new Vector3(0f, motion.y, 0f);
			if (v.sqrMagnitude > 0f && Sweep(v, out n, out v))
			{
				f |= motion.y < 0f ? CollisionFlags.Below : CollisionFlags.Above;
			}
			isGrounded = (f & CollisionFlags.Below) != 0;
			return f;
		}

		// A ledge no higher than stepOffset is climbed: up by it, on along the rest of the motion, and down again.
		private bool Step(Vector3 rest)
		{
			if (stepOffset <= 0f || rest.sqrMagnitude <= 0f) return false;
			Vector3 start = transform.position;
			Sweep(Vector3.up * stepOffset, out _, out _);
			if (Sweep(rest, out _, out _))
			{
				transform.position = start;
				return false;
			}
			Sweep(Vector3.down * stepOffset, out _, out _);
			return true;
		}

		// Moves the transform as far as delta allows; returns whether something was hit, its normal and the motion left.
		private bool Sweep(Vector3 delta, out Vector3 normal, out Vector3 rest)
		{
			float len = delta.magnitude, best = len;
			Vector3 d = delta / len;
			Shape me = WorldShape();
			normal = Vector3.zero;
			foreach (Collider c in PhysicsWorld.Solid(this))
			{
				Shape s = c.WorldShape();
				Vector3 m = (me.A + me.B) * 0.5f;
				if (Shape.SegPoint(m, m + d * len, s.Center, out _) > s.Reach + (me.B - me.A).magnitude * 0.5f + me.R + Skin)
				{
					continue;
				}
				Vector3 a = me.A, b = me.B;
				float r = me.R + Skin;
				if (s.SegDist(a, b, out _) < me.R - 1E-3f)
				{
					continue;
				}
				float t;
				if (!Shape.Cast(x => s.SegDist(a + d * x, b + d * x, out _) - r, best, true, out t) || t >= best)
				{
					continue;
				}
				best = t;
				Vector3 p;
				s.SegDist(a + d * t, b + d * t, out p);
				normal = s.Normal(p);
			}
			transform.position += d * best;
			rest = d * (len - best);
			return best < len;
		}
	}

	/// <summary>
	/// No gravity, velocity or forces are simulated; a Rigidbody here only marks its object and
	/// children as moving for trigger checks.
	/// </summary>
	public class Rigidbody : Component
	{
		public bool useGravity { get; set; } = true;
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}
}
