/*
 * Drives a group of MouseAI as one unit. Each frame it counts the surviving mice and idles the
 * static ones, and it destroys itself when none are left. Otherwise it alternates between two
 * states. In IDLE it waits idleDelay, then sends every mouse to a random navmesh point near its
 * start. In MOVING it idles mice as they arrive until the group's average position reaches the
 * target.
 */
using UnityEngine;
using System.Collections.Generic;

public class MouseSwarmEnemy : MonoBehaviour {

public List<MouseAI> mice;

public float idleDelay = 2.0f;
public float wanderRadius = 3.0f;

public float agroRange = 15f;

float timer;

MouseSwarmEnemyState state;

GameObject player;
Vector3 curTarget;
Vector3 startPosition;

void Start()
{
	player = GameObject.FindGameObjectWithTag("Player");
	// Starting at idleDelay makes the first IDLE pass pick a target right away.
	timer = idleDelay;
	startPosition = transform.position;
}

void Update()
{
	int count = 0;
	
	foreach(MouseAI mouseAI in mice)
	{
		if(mouseAI != null)
		{
			if(mouseAI.isStatic)
			{
				mouseAI.Idle();
			}			
			count++;			
		}
	}
	
	if(count > 0)
	{
		switch(state)
		{
		case MouseSwarmEnemyState.IDLE:
			
			foreach(MouseAI mouseAI in mice)
			{
				if(mouseAI != null)
				{
					mouseAI.Idle();
				}
			}
			
			if(timer >= idleDelay)
			{
				timer = 0.0f;
				state = MouseSwarmEnemyState.MOVING;
				
				curTarget = ConvertToNavmeshPosition(FindNewTargetLocation());
				
				for(int i = 0; i < mice.Count; i++)
				{
					if(mice[i] != null)
					{
						// Starts are staggered by list index, counting empty slots, so index 3
						// waits 0.45 seconds.
						mice[i].StartMoving(curTarget, i * 0.15f);
					}
				}
			}
			else
			{
				timer += Time.deltaTime;
			}
			
			break;
		case MouseSwarmEnemyState.MOVING:
			
			foreach(MouseAI mouseAI in mice)
			{
				if(mouseAI != null)
				{
					if((curTarget - mouseAI.transform.position).magnitude < 2.0f)
					{
						if(!mouseAI.isIdleSet)
						{
							mouseAI.isIdleSet = true;
							// Integer Random.Range excludes its top value, giving 0 or 1. The
							// isIdleSet flag stops the choice being re-rolled every frame.
							mouseAI.SetIdleAnimType(Random.Range(0,2));
						}
						mouseAI.Idle();
					}
				}
			}
			
			// The group returns to IDLE when its average position, not every mouse, is within 2
			// units of the target.
			if((curTarget - FindAverageLocation()).magnitude < 2.0f)
			{
				timer = 0.0f;
				state = MouseSwarmEnemyState.IDLE;
			}
			
			break;
		default:
			break;
		}
	}
	else
	{
		Destroy(gameObject);
	}
}

Vector3 FindNewTargetLocation()
{
	// Samples a square of side 2*wanderRadius centred on the start, at the start's height.
	return startPosition + new Vector3(Random.Range(-wanderRadius, wanderRadius), 0.0f, Random.Range(-wanderRadius, wanderRadius));
}

Vector3 FindAverageLocation()
{
	float count = 0.0f;
	
	Vector3 location = Vector3.zero;
	
	foreach(MouseAI mouseAI in mice)
	{
		if(mouseAI != null)
		{
			count++;
			location += mouseAI.transform.position;	
		}		
	}
	
	// Called only when at least one mouse exists, so count is never zero here.
	return location / count;
}

Vector3 ConvertToNavmeshPosition(Vector3 position)
{
	NavMeshHit hit;
	
	// Searches all navmesh areas within wanderRadius. When nothing is found, the raw point is
	// returned.
	if(NavMesh.SamplePosition(position, out hit, wanderRadius, -1))
	{
		return hit.position;
	}
	else
	{
		Debug.Log ("NEW POSITION NOT ON NAVMESH");
	}
	
	return position;
}

}
