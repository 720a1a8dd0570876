// Stand-in for Unity's navigation (NavMeshAgent, NavMesh): not the real UnityEngine. There is no
// baked mesh: agents go straight to their destination, and the walkable surface is the top of
// the static boxes (see NavMesh).
using System;
using System.Linq;

namespace UnityEngine
{
	public sealed class NavMeshAgent : Behaviour
	{
		Vector3 target;
		bool hasTarget;

		public float speed = 3.5f;
		public float acceleration = 8f;

		public Vector3 destination
		{
			get { return hasTarget ? target : transform.position; }
			set { target = value; hasTarget = true; }
		}

		/// <summary>Each frame, every enabled agent walks level toward its destination at its speed,
		/// facing where it goes; a disabled agent drops its destination.</summary>
		internal static void MoveAll()
		{
			foreach (NavMeshAgent agent in Engine.Live().SelectMany(g => g.components).OfType<NavMeshAgent>().ToList())
			{
				if (!agent.enabled)
					agent.hasTarget = false;
				if (!agent.hasTarget || agent.destroyed)
					continue;
				Vector3 way = agent.target - agent.transform.position;
				way.y = 0;
				float distance = way.magnitude;
				if (distance < 1e-4f)
					continue;
				agent.transform.position += way / distance * Math.Min(agent.speed * Time.deltaTime, distance);
				agent.transform.rotation = Quaternion.LookRotation(way);
			}
		}
	}

	public struct NavMeshHit
	{
		public Vector3 position;
	}

	public static class NavMesh
	{
		/// <summary>The rule here: the walkable surface is the top face of every enabled, non-trigger
		/// collider on an object that nothing moves (no agent, body or character controller). The
		/// point is taken straight up or down to the nearest such face within maxDistance, among the
		/// faces that reach over it.</summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit();
			float nearest = float.MaxValue;
			foreach (Collider c in Engine.Live().SelectMany(g => g.components).OfType<Collider>())
			{
				if (!c.enabled || c.isTrigger || c is CharacterController || c.GetComponent<NavMeshAgent>() != null || c.GetComponent<Rigidbody>() != null)
					continue;
				Bounds b = c.bounds;
				float gap = Math.Abs(b.max.y - sourcePosition.y);
				if (sourcePosition.x < b.min.x || sourcePosition.x > b.max.x || sourcePosition.z < b.min.z || sourcePosition.z > b.max.z || gap > maxDistance || gap >= nearest)
					continue;
				nearest = gap;
				hit.position = new Vector3(sourcePosition.x, b.max.y, sourcePosition.z);
			}
			return nearest != float.MaxValue;
		}
	}
}
