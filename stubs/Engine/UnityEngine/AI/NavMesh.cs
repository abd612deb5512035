// Stands in for the Unity engine: AI.NavMesh. Scenes are not written, so there is no baked mesh: the stand-in
// navigation world is one open walkable plane, where every point is on the mesh and every path is straight.
using System.Collections.Generic;

namespace UnityEngine.AI
{
	public static class NavMesh
	{
		static readonly List<string> s_areas = new List<string> { "Walkable", "Not Walkable", "Jump" };

		public static int GetAreaFromName(string areaName)
		{
			int i = s_areas.IndexOf(areaName);
			if (i < 0 && s_areas.Count < 32) { s_areas.Add(areaName); i = s_areas.Count - 1; }
			return i;
		}
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition, hit = true };
			return true;
		}
		public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition, hit = true };
			return true;
		}
		// Nothing blocks the way on the open plane: no hit, the ray reaches targetPosition.
		public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
		{
			hit = new NavMeshHit { position = targetPosition, distance = Vector3.Distance(sourcePosition, targetPosition) };
			return false;
		}
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			path.corners = new[] { sourcePosition, targetPosition };
			path.status = NavMeshPathStatus.PathComplete;
			return true;
		}
	}

	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
		public float distance { get; set; }
		public bool hit { get; set; }
	}

	public sealed class NavMeshPath
	{
		public Vector3[] corners { get; internal set; } = new Vector3[0];
		public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
	}

	public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }
	public enum ObstacleAvoidanceType { NoObstacleAvoidance = 0, LowQualityObstacleAvoidance = 1, MedQualityObstacleAvoidance = 2, GoodQualityObstacleAvoidance = 3, HighQualityObstacleAvoidance = 4 }
}
