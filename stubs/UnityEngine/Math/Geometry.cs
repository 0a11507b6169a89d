// Stand-in for UnityEngine's Rect, Ray and Bounds (headless engine replacement).
namespace UnityEngine
{
	public struct Rect
	{
		/// <summary>
		/// All four arguments are ignored here, unlike Unity's Rect, which stores them as its
		/// position and size.
		/// </summary>
		public Rect(float x, float y, float width, float height) { }
	}

	public struct Ray
	{
		private Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; m_Direction = direction.normalized; }

		public Vector3 origin { get; set; }
		public Vector3 direction { get { return m_Direction; } }
		public override string ToString() { return "Origin: " + origin + ", Dir: " + m_Direction; }
	}

	public struct Bounds
	{
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

		public Vector3 center { get; set; }
		public Vector3 extents { get; set; }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public Vector3 ClosestPoint(Vector3 p) { return Vector3.Max(min, Vector3.Min(max, p)); }
		public bool Intersects(Bounds o)
		{
			return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
		}
		public override string ToString() { return "Center: " + center + ", Extents: " + extents; }
	}
}
