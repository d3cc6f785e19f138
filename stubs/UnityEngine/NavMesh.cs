// Stand-in for the UnityEngine engine: NavMeshAgent moving in a straight line to its destination; NavMesh queries.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
	}

	public static class NavMesh
	{
		// There is no mesh: every point is on it.
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int allowedMask)
		{
			hit = new NavMeshHit { position = sourcePosition };
			return true;
		}
		public static int GetNavMeshLayerFromName(string layerName) { return 0; }
	}

	public class NavMeshAgent : Behaviour
	{
		internal static readonly List<NavMeshAgent> s_Agents = new List<NavMeshAgent>();

		Vector3 m_Destination;
		bool m_HasPath, m_Stopped;

		public NavMeshAgent() { s_Agents.Add(this); }

		public float speed { get; set; } = 3.5f;
		public float stoppingDistance { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public float angularSpeed { get; set; } = 120f;
		public float acceleration { get; set; } = 8f;
		public int avoidancePriority { get; set; } = 50;
		public int walkableMask { get; set; } = -1;
		public bool updateRotation { get; set; } = true;
		public ObstacleAvoidanceType obstacleAvoidanceType { get; set; }
		public Vector3 velocity { get; set; }

		public Vector3 destination { get { return m_Destination; } set { SetDestination(value); } }
		public bool hasPath { get { return m_HasPath; } }

		public bool SetDestination(Vector3 target)
		{
			m_Destination = target;
			m_HasPath = true;
			m_Stopped = false;
			return true;
		}
		public void Stop() { Stop(false); }
		public void Stop(bool stopUpdates) { m_Stopped = true; velocity = Vector3.zero; }

		static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0f, v.z); }

		internal void Tick(float dt)
		{
			if (m_Destroyed) { s_Agents.Remove(this); return; }
			if (!m_Enabled || !gameObject.activeInHierarchy || !m_HasPath || m_Stopped || dt <= 0f) { if (!m_HasPath || m_Stopped) velocity = Vector3.zero; return; }
			Vector3 pos = transform.position;
			Vector3 to = Flat(m_Destination - pos);
			float dist = to.magnitude;
			if (dist <= stoppingDistance || dist < 0.0001f)
			{
				velocity = Vector3.zero;
				if (dist < 0.0001f) m_HasPath = false;
				return;
			}
			// Full speed from the first frame and instant turning: acceleration and angularSpeed
			// are ignored here, unlike Unity.
			float stepLen = Mathf.Min(speed * dt, dist);
			Vector3 dir = to / dist;
			transform.position = pos + dir * stepLen;
			velocity = dir * speed;
			if (updateRotation) transform.rotation = Quaternion.LookRotation(dir);
		}
	}
}
