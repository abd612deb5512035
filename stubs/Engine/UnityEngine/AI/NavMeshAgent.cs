// Stands in for the Unity engine: AI.NavMeshAgent. On the open plane (see NavMesh) the agent walks straight to
// its destination at its speed, once a frame after Update, facing where it goes, and stops stoppingDistance short.
using System.Collections.Generic;

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		internal static readonly List<NavMeshAgent> s_agents = new List<NavMeshAgent>();
		Vector3 m_destination;
		bool m_hasPath;
		Vector3 m_manualVelocity;

		public NavMeshAgent() { s_agents.Add(this); }

		public float speed { get; set; } = 3.5f;
		public float stoppingDistance { get; set; }
		public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		public Vector3 velocity { get { return m_velocity; } set { m_velocity = m_manualVelocity = value; } }
		Vector3 m_velocity;
		public bool hasPath { get { return m_hasPath; } }
		public bool pathPending { get { return false; } }
		public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }
		public Vector3 destination { get { return m_hasPath ? m_destination : transform.position; } set { SetDestination(value); } }
		public Vector3 pathEndPosition { get { return destination; } }
		// Stopped at its stopping distance (to the 1e-4 that Step allows), the agent reports a distance within it, as Unity's.
		public float remainingDistance { get { float d = m_hasPath ? Vector3.Distance(transform.position, m_destination) : 0f; return d - stoppingDistance <= 1e-4f ? Mathf.Min(d, stoppingDistance) : d; } }

		public bool SetDestination(Vector3 target)
		{
			if (!isActiveAndEnabled) { Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh."); return false; }
			m_destination = target;
			m_hasPath = true;
			return true;
		}
		public void ResetPath() { m_hasPath = false; m_velocity = Vector3.zero; }
		public NavMeshPath path { get { var p = new NavMeshPath(); if (m_hasPath) CalculatePath(m_destination, p); return p; } }
		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) { return NavMesh.CalculatePath(transform.position, targetPosition, -1, path); }
		public void Move(Vector3 offset) { transform.position += offset; }

		// Called by the player loop once a frame.
		internal static void StepAll(float dt)
		{
			s_agents.RemoveAll(a => a.m_destroyed);
			foreach (NavMeshAgent a in s_agents.ToArray()) if (a.isActiveAndEnabled) a.Step(dt);
		}
		void Step(float dt)
		{
			if (m_manualVelocity != Vector3.zero) { transform.position += m_manualVelocity * dt; m_velocity = m_manualVelocity; m_manualVelocity = Vector3.zero; return; }
			if (!m_hasPath) { m_velocity = Vector3.zero; return; }
			Vector3 to = m_destination - transform.position;
			float left = to.magnitude - stoppingDistance;
			if (left <= 1e-4f || dt <= 0f)
			{
				m_velocity = Vector3.zero;
				if (to.magnitude <= 1e-4f) m_hasPath = false;
				return;
			}
			float step = Mathf.Min(speed * dt, left);
			Vector3 dir = to.normalized;
			transform.position += dir * step;
			m_velocity = dir * (step / dt);
			var flat = new Vector3(dir.x, 0f, dir.z);
			if (flat != Vector3.zero) transform.rotation = Quaternion.LookRotation(flat);
		}
	}
}
