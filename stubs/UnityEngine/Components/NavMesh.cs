// Stand-in for UnityEngine.AI's NavMesh, NavMeshAgent and path types (headless engine replacement).
// The walkable surface is the ground colliders below a point, and paths are straight lines.
using System.Collections.Generic;

namespace UnityEngine.AI
{
	public enum NavMeshPathStatus
	{
		PathComplete = 0,
		PathPartial = 1,
		PathInvalid = 2
	}

	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
	}

	public sealed class NavMeshPath
	{
		public Vector3[] corners { get; internal set; } = new Vector3[0];
		public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;
		// Ground layers: "Default" and "Ground".
		private const int GroundMask = 1 | 1 << 9;

		// The point on the ground below or above sourcePosition (the point itself where there is no ground).
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			RaycastHit g;
			Vector3 p = sourcePosition;
			if (Physics.Raycast(sourcePosition + Vector3.up * maxDistance, Vector3.down, out g, maxDistance * 2f, GroundMask) && !g.collider.isTrigger)
			{
				p = g.point;
			}
			hit = new NavMeshHit { position = p };
			return true;
		}

		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			path.corners = new[] { sourcePosition, targetPosition };
			path.status = NavMeshPathStatus.PathComplete;
			return true;
		}
	}

	// Walks straight to its destination each frame (core's Player.Step calls Tick).
	public class NavMeshAgent : Behaviour
	{
		internal static readonly List<NavMeshAgent> All = new List<NavMeshAgent>();
		private Vector3 m_Destination;

		public NavMeshAgent() { All.Add(this); }

		public float speed { get; set; } = 3.5f;
		public bool isStopped { get; set; }
		private bool hasPath;
		public Vector3 destination { get { return m_Destination; } set { SetDestination(value); } }

		public bool SetDestination(Vector3 target)
		{
			m_Destination = target;
			hasPath = true;
			return true;
		}

		private static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0f, v.z); }

		internal static void Tick(float dt)
		{
			All.RemoveAll(a => a == null);
			foreach (NavMeshAgent a in All.ToArray())
			{
				if (!a.isActiveAndEnabled || !a.hasPath || a.isStopped)
				{
					continue;
				}
				Vector3 d = Flat(a.m_Destination - a.transform.position);
				float left = d.magnitude;
				if (left <= 1E-03f)
				{
					a.hasPath = false;
					continue;
				}
				a.transform.position += d / left * Mathf.Min(a.speed * dt, left);
				a.transform.rotation = Quaternion.LookRotation(d);
			}
		}
	}
}
