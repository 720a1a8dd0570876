using UnityEngine;

/// <summary>
/// Sets whether or not movement/actions should be active, depending on the distance from the player
/// </summary>
public class EnemyActionController : MonoBehaviour {
	
public float activationRange = 20.0f;

/// <summary>
/// Squared range, e.g. 20 becomes 400, compared against sqrMagnitude.
/// </summary>
float sqrRange;

Player player;

A_AI ai;
Enemy enemyScript;
NavMeshAgent navMeshAgent;
Animator animator;

bool active = true;

void Start()
{
	player = GameObject.Find("Player").GetComponent<Player>();
	
	ai = GetComponent<A_AI>();
	enemyScript = GetComponent<Enemy>();
	navMeshAgent = GetComponent<NavMeshAgent>();
	animator = GetComponent<Animator>();
	
	// We will compare the distance without square root, so we multiple range by itself to make a direct comparison.
	sqrRange = Mathf.Pow(activationRange, 2);
}

void Update()
{
	if(player != null)
	{
		// Strictly inside the range activates; exactly at the range counts as outside.
		if((player.transform.position - transform.position).sqrMagnitude < sqrRange)
		{
			ActivateAll();
		}
		else
		{
			DeactivateAll();
		}
	}
}

void ActivateAll()
{
	// The active flag means components are toggled only on a change, not every frame.
	if(!active)
	{
		active = true;
		
		ai.enabled = true;
		enemyScript.enabled = true;
		
		if(animator != null)
		{
			animator.enabled = true;
		}
		
		if(navMeshAgent != null)
		{
			navMeshAgent.enabled = true;
		}
	}
}

void DeactivateAll()
{
	if(active)
	{
		active = false;
		
		ai.enabled = false;
		enemyScript.enabled = false;
		
		if(animator != null)
		{
			animator.enabled = false;
		}
		
		if(navMeshAgent != null)
		{
			navMeshAgent.enabled = false;
		}
	}
}

}
