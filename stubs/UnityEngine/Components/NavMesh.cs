// Stand-in for UnityEngine.AI's NavMesh, NavMeshAgent and path types (headless engine replacement).
// The walkable surface is the ground colliders below a point, and paths are straight lines.

namespace UnityEngine.AI
{
	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
	}

	public sealed class NavMeshPath
	{
		public Vector3[] corners { get; internal set; } = new Vector3[0];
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
			return true;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		public bool isStopped { get; set; }
	}
}
