// Stand-in for UnityEngine's Physics (headless engine replacement): plain shapes in world space, casts, triggers.
// HOOKS for core: HeadlessPlayer.Step calls PhysicsWorld.FixedStep() once per frame after FixedUpdate;
// HeadlessPlayer.Reset calls PhysicsWorld.Reset().
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		internal static readonly int[] Ignored = new int[32];

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore)
			{
				Ignored[layer1] |= 1 << layer2;
				Ignored[layer2] |= 1 << layer1;
			}
			else
			{
				Ignored[layer1] &= ~(1 << layer2);
				Ignored[layer2] &= ~(1 << layer1);
			}
		}
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return (Ignored[layer1] & (1 << layer2)) != 0; }

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return PhysicsWorld.Cast(origin, 0f, direction, maxDistance, layerMask, null, true);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return PhysicsWorld.Cast(origin, 0f, direction, maxDistance, layerMask, out hitInfo);
		}
		public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, maxDistance, layerMask);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(start, end - start, (end - start).magnitude, layerMask);
		}
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return PhysicsWorld.Cast(origin, radius, direction, maxDistance, layerMask, out hitInfo);
		}
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> all = new List<RaycastHit>();
			// Colliders the sphere already overlaps at the start are left out; Unity's
			// SphereCastAll returns them with distance zero.
			PhysicsWorld.Cast(origin, radius, direction, maxDistance, layerMask, all, false);
			return all.ToArray();
		}
	}

	internal static class PhysicsWorld
	{
		private static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

		internal static void Reset()
		{
			s_Touching.Clear();
			Array.Clear(Physics.Ignored, 0, 32);
			Collider.All.Clear();
			AndroidJavaObject.Reset();
			Random.InitState(0);
		}

		// The enabled colliders on active objects (drops destroyed ones from the registry).
		internal static List<Collider> Live()
		{
			Collider.All.RemoveAll(c => c == null);
			return Collider.All.FindAll(c => c.Live);
		}

		private static bool Apart(Collider a, Collider b)
		{
			// Every parent-child pair is kept apart here; in Unity only colliders sharing one
			// Rigidbody ignore each other, so a child with its own Rigidbody still meets its
			// parent.
			return a == b || Physics.GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)
				|| a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform);
		}

		// The non-trigger colliders that block a character controller.
		internal static IEnumerable<Collider> Solid(Collider self)
		{
			foreach (Collider c in Live())
			{
				if (!c.isTrigger && !Apart(self, c))
				{
					yield return c;
				}
			}
		}

		internal static bool Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask, out RaycastHit hit)
		{
			List<RaycastHit> one = new List<RaycastHit>();
			bool any = Cast(origin, radius, direction, maxDistance, layerMask, one, true);
			hit = any ? one[0] : default(RaycastHit);
			return any;
		}

		// Casts a sphere (radius 0: a ray) and adds the hits to all (only the nearest when nearest is set).
		internal static bool Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask, List<RaycastHit> all, bool nearest)
		{
			Vector3 d = direction.normalized;
			// Casts reach at most 100000 units here; Unity's default Mathf.Infinity has no such
			// cap.
			float max = Mathf.Min(maxDistance, 1E+05f);
			if (d == Vector3.zero || max <= 0f)
			{
				return false;
			}
			RaycastHit best = default(RaycastHit);
			best.distance = float.MaxValue;
			int count = 0;
			foreach (Collider c in Live())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
				{
					continue;
				}
				Shape s = c.WorldShape();
				float t;
				if (Shape.SegPoint(origin, origin + d * max, s.Center, out _) > s.Reach + radius
					|| !Shape.Cast(x => s.Dist(origin + d * x) - radius, max, false, out t))
				{
					continue;
				}
				Vector3 p = origin + d * t;
				RaycastHit h = new RaycastHit { point = s.Closest(p), normal = s.Normal(p), distance = t, collider = c };
				count++;
				if (!nearest)
				{
					all.Add(h);
				}
				else if (t < best.distance)
				{
					best = h;
				}
			}
			if (nearest && count > 0 && all != null)
			{
				all.Add(best);
			}
			return count > 0;
		}

		// One step: the queued Java callbacks, then OnTriggerEnter/Stay/Exit for the pairs that overlap
		// where one is a trigger and one moves (has a Rigidbody, its own or a parent's, or is a CharacterController).
		internal static void FixedStep()
		{
			AndroidJavaObject.Deliver();
			List<Collider> live = Live();
			List<Shape> shapes = live.ConvertAll(c => c.WorldShape());
			List<Bounds> boxes = shapes.ConvertAll(s => s.Bounds());
			List<bool> body = live.ConvertAll(c => c is CharacterController || c.GetComponentInParent<Rigidbody>() != null);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i], b = live[j];
					if ((a.isTrigger || b.isTrigger) && (body[i] || body[j]) && boxes[i].Intersects(boxes[j]) && !Apart(a, b) && shapes[i].Overlaps(shapes[j]))
					{
						now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
					}
				}
			}
			List<(Collider, Collider, string)> calls = new List<(Collider, Collider, string)>();
			foreach (var p in now)
			{
				calls.Add((p.Item1, p.Item2, s_Touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter"));
			}
			foreach (var p in s_Touching)
			{
				if (!now.Contains(p) && p.Item1.Live && p.Item2.Live)
				{
					calls.Add((p.Item1, p.Item2, "OnTriggerExit"));
				}
			}
			s_Touching = now;
			foreach (var call in calls)
			{
				Send(call.Item1, call.Item3, call.Item2);
				Send(call.Item2, call.Item3, call.Item1);
			}
		}

		// Calls the message on every MonoBehaviour of the collider's object (disabled ones too, as Unity does).
		private static void Send(Collider self, string message, Collider other)
		{
			if (self != null && self.gameObject != null)
			{
				foreach (MonoBehaviour m in self.gameObject.GetComponents<MonoBehaviour>())
				{
					Player.Call(m, message, other);
				}
			}
		}
	}

	// A collider's world shape: a capsule (segment A-B, radius R; a sphere when A == B) or an oriented box.
	internal struct Shape
	{
		public bool IsBox;
		public Vector3 A, B, Center, Half;
		public float R, Reach;
		public Quaternion Rot, Inv;

		public static Shape Capsule(Vector3 a, Vector3 b, float r)
		{
			return new Shape { A = a, B = b, R = r, Center = (a + b) * 0.5f, Reach = (b - a).magnitude * 0.5f + r, Rot = Quaternion.identity, Inv = Quaternion.identity };
		}
		public static Shape Box(Vector3 c, Quaternion rot, Vector3 half)
		{
			return new Shape { IsBox = true, A = c, B = c, Center = c, Half = half, Reach = half.magnitude, Rot = rot, Inv = Quaternion.Inverse(rot) };
		}

		public Bounds Bounds()
		{
			if (!IsBox)
			{
				Bounds b = new Bounds((A + B) * 0.5f, Vector3.zero);
				b.extents = Vector3.Max(A, B) - b.center + Vector3.one * R;
				return b;
			}
			Vector3 x = Rot * new Vector3(Half.x, 0f, 0f), y = Rot * new Vector3(0f, Half.y, 0f), z = Rot * new Vector3(0f, 0f, Half.z);
			Bounds w = new Bounds(Center, Vector3.zero);
			w.extents = new Vector3(Mathf.Abs(x.x) + Mathf.Abs(y.x) + Mathf.Abs(z.x), Mathf.Abs(x.y) + Mathf.Abs(y.y) + Mathf.Abs(z.y), Mathf.Abs(x.z) + Mathf.Abs(y.z) + Mathf.Abs(z.z));
			return w;
		}

		private Vector3 Clamp(Vector3 l)
		{
			return new Vector3(Mathf.Clamp(l.x, -Half.x, Half.x), Mathf.Clamp(l.y, -Half.y, Half.y), Mathf.Clamp(l.z, -Half.z, Half.z));
		}
		// Distance from p to the shape (0 inside).
		public float Dist(Vector3 p)
		{
			if (IsBox)
			{
				Vector3 l = Inv * (p - Center);
				return (l - Clamp(l)).magnitude;
			}
			return Mathf.Max(0f, SegPoint(A, B, p, out _) - R);
		}
		public Vector3 Closest(Vector3 p)
		{
			if (IsBox)
			{
				return Center + Rot * Clamp(Inv * (p - Center));
			}
			Vector3 c;
			SegPoint(A, B, p, out c);
			Vector3 d = p - c;
			return d.magnitude <= R ? p : c + d.normalized * R;
		}
		public Vector3 Normal(Vector3 p)
		{
			if (!IsBox)
			{
				Vector3 c;
				SegPoint(A, B, p, out c);
				Vector3 n = (p - c).normalized;
				return n == Vector3.zero ? Vector3.up : n;
			}
			Vector3 l = Inv * (p - Center), o = l - Clamp(l);
			if (o.magnitude > 1E-03f)
			{
				return Rot * o.normalized;
			}
			float rx = Mathf.Abs(l.x) / Mathf.Max(Half.x, 1E-06f), ry = Mathf.Abs(l.y) / Mathf.Max(Half.y, 1E-06f), rz = Mathf.Abs(l.z) / Mathf.Max(Half.z, 1E-06f);
			Vector3 f = rx >= ry && rx >= rz ? new Vector3(Mathf.Sign(l.x), 0f, 0f) : ry >= rz ? new Vector3(0f, Mathf.Sign(l.y), 0f) : new Vector3(0f, 0f, Mathf.Sign(l.z));
			return Rot * f;
		}

		// Distance between segment p-q and the shape (0 when touching); onSeg: the nearest point of the segment.
		public float SegDist(Vector3 p, Vector3 q, out Vector3 onSeg)
		{
			if (!IsBox)
			{
				Vector3 c2;
				return Mathf.Max(0f, SegSeg(p, q, A, B, out onSeg, out c2) - R);
			}
			Shape me = this;
			float fx, s = (p - q).sqrMagnitude < 1E-12f ? 0f : Min(x => me.Dist(p + (q - p) * x), 0f, 1f, out fx);
			onSeg = p + (q - p) * s;
			return Dist(onSeg);
		}

		public bool Overlaps(Shape o)
		{
			if (IsBox && o.IsBox)
			{
				return BoxBox(this, o);
			}
			if (!IsBox && !o.IsBox)
			{
				return SegSeg(A, B, o.A, o.B, out _, out _) <= R + o.R;
			}
			Shape box = IsBox ? this : o, cap = IsBox ? o : this;
			return box.SegDist(cap.A, cap.B, out _) <= cap.R;
		}

		private static bool BoxBox(Shape a, Shape b)
		{
			Vector3[] ax = { a.Rot * Vector3.right, a.Rot * Vector3.up, a.Rot * Vector3.forward };
			Vector3[] bx = { b.Rot * Vector3.right, b.Rot * Vector3.up, b.Rot * Vector3.forward };
			List<Vector3> axes = new List<Vector3>(ax);
			axes.AddRange(bx);
			foreach (Vector3 u in ax)
			{
				foreach (Vector3 v in bx)
				{
					axes.Add(Vector3.Cross(u, v));
				}
			}
			Vector3 t = b.Center - a.Center;
			foreach (Vector3 l in axes)
			{
				if (l.sqrMagnitude < 1E-08f)
				{
					continue;
				}
				float ra = a.Half.x * Mathf.Abs(Vector3.Dot(ax[0], l)) + a.Half.y * Mathf.Abs(Vector3.Dot(ax[1], l)) + a.Half.z * Mathf.Abs(Vector3.Dot(ax[2], l));
				float rb = b.Half.x * Mathf.Abs(Vector3.Dot(bx[0], l)) + b.Half.y * Mathf.Abs(Vector3.Dot(bx[1], l)) + b.Half.z * Mathf.Abs(Vector3.Dot(bx[2], l));
				if (Mathf.Abs(Vector3.Dot(t, l)) > ra + rb)
				{
					return false;
				}
			}
			return true;
		}

		public static float SegPoint(Vector3 a, Vector3 b, Vector3 p, out Vector3 c)
		{
			Vector3 ab = b - a;
			float l = ab.sqrMagnitude;
			c = l < 1E-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
			return (p - c).magnitude;
		}

		public static float SegSeg(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 c1, out Vector3 c2)
		{
			Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
			float a = Vector3.Dot(d1, d1), e = Vector3.Dot(d2, d2), f = Vector3.Dot(d2, r), s, t;
			if (a < 1E-12f && e < 1E-12f)
			{
				s = t = 0f;
			}
			else if (a < 1E-12f)
			{
				s = 0f;
				t = Mathf.Clamp01(f / e);
			}
			else
			{
				float c = Vector3.Dot(d1, r);
				if (e < 1E-12f)
				{
					t = 0f;
					s = Mathf.Clamp01(-c / a);
				}
				else
				{
					float b = Vector3.Dot(d1, d2), den = a * e - b * b;
					s = den > 1E-12f ? Mathf.Clamp01((b * f - c * e) / den) : 0f;
					t = (b * s + f) / e;
					if (t < 0f)
					{
						t = 0f;
						s = Mathf.Clamp01(-c / a);
					}
					else if (t > 1f)
					{
						t = 1f;
						s = Mathf.Clamp01((b - c) / a);
					}
				}
			}
			c1 = p1 + d1 * s;
			c2 = p2 + d2 * t;
			return (c1 - c2).magnitude;
		}

		// Golden-section search for the minimum of a convex f on [lo, hi].
		public static float Min(Func<float, float> f, float lo, float hi, out float fx)
		{
			const float g = 0.618034f;
			float x1 = hi - g * (hi - lo), x2 = lo + g * (hi - lo), f1 = f(x1), f2 = f(x2);
			for (int i = 0; i < 40; i++)
			{
				if (f1 < f2)
				{
					hi = x2;
					x2 = x1;
					f2 = f1;
					x1 = hi - g * (hi - lo);
					f1 = f(x1);
				}
				else
				{
					lo = x1;
					x1 = x2;
					f1 = f2;
					x2 = lo + g * (hi - lo);
					f2 = f(x2);
				}
			}
			float x = (lo + hi) * 0.5f;
			fx = f(x);
			return x;
		}

		// First t in [0, max] where the convex gap f(t) reaches 0; a start inside counts only when
		// approaching is set and the gap shrinks (a body touching a wall may leave it).
		public static bool Cast(Func<float, float> f, float max, bool approaching, out float t)
		{
			t = 0f;
			float f0 = f(0f), fm;
			if (f0 <= 0f)
			{
				return approaching && f(Mathf.Min(max, 0.05f)) < f0 - 1E-04f;
			}
			float lo = 0f, hi = Min(f, 0f, max, out fm);
			if (f(max) <= 0f && fm > 0f)
			{
				hi = max;
				fm = 0f;
			}
			if (fm > 0f)
			{
				return false;
			}
			for (int i = 0; i < 40; i++)
			{
				float mid = (lo + hi) * 0.5f;
				if (f(mid) <= 0f)
				{
					hi = mid;
				}
				else
				{
					lo = mid;
				}
			}
			t = lo;
			return true;
		}
	}
}
