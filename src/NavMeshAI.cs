using UnityEngine;

public class NavMeshAI : A_AI {
	// The range determines how far away a target position can be
	// from the original starting position of the AI. It merely
	// determines the shape that gets generated around the start
	// point. 
	public float wanderRadius = 10;

	protected override void ActionAtTarget ()
	{
		GetComponent<NavMeshAgent>().destination = transform.position;
	}

	protected override void MoveTowardTarget ()
	{
		GetComponent<NavMeshAgent>().destination = target;
	}

	protected Vector3 FindNewTargetLocation()
	{
		// Moves the target around. Multiples the normalized
		// vector by wanderRadius. 
		Vector3 move = startPosition + new Vector3(Random.Range(-wanderRadius, wanderRadius), 0, 
		                                           Random.Range(-wanderRadius, wanderRadius)).normalized * wanderRadius;
		return ConvertToNavmeshPosition(move);
	}

	protected Vector3 ConvertToNavmeshPosition(Vector3 position)
	{
		NavMeshHit hit;
		
		// The search distance is wanderRadius squared, so a radius of 10 searches up to 100 units.
		if(NavMesh.SamplePosition(position, out hit, wanderRadius*wanderRadius, -1))
		{
			return hit.position;
		}
		else
		{
			// Target is outside the appropriate range for the sample,
			// k, just stay put. 
			Debug.Log("NEW POSITION NOT ON NAVMESH");
			// Also overwrites target, so a failed sample stops the agent where it is.
			target = transform.position;
			return transform.position;
		}
	}
}
