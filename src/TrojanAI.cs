/*
 * Moves a shape-changing enemy between random nav-mesh points, showing a trojan mesh while
 * travelling and a server mesh while idle. When the player comes close, CheckPlayerCondition swaps
 * in the human mesh and aims at the player, and ActionAtPlayer deals damage within inTargetRange.
 * Its own motion switch runs before base.Update each frame.
 */
using UnityEngine;

public class TrojanAI : NavMeshAI {
	public GameObject TrojanMesh;
	public GameObject HumanMesh;
	public GameObject ServerMesh;

	private float timer;

	public float idleDelay = 2;

	private TrojanEnemyMotionState motionState;
	private TrojanEnemyState state;
	
	private Vector3 curTarget;

	protected override void Start ()
	{
		state = TrojanEnemyState.TROJAN;
		
		GetComponent<MeshFilter>().mesh = TrojanMesh.GetComponent<MeshFilter>().mesh;
		base.Start();
		// Starting at idleDelay makes the first Update pick a destination immediately.
		timer = idleDelay;
	}

	protected override void Update ()
	{
		switch(motionState)
		{
		case TrojanEnemyMotionState.IDLE:
			if(timer >= idleDelay)
			{
				// Find new place to move to.
				// Convert place to move to nav mesh position.
				// Start moving to location.
				timer = 0;
				motionState = TrojanEnemyMotionState.MOVING;
				
				// Find new target.
				NavMeshHit hit;
				// If sampling within 100 units fails, curTarget keeps its previous value.
				if(NavMesh.SamplePosition(FindNewTargetLocation(), out hit, 100, -1))
				{
					curTarget = hit.position;
				}
				
				// Switch to trojan.
				if(state != TrojanEnemyState.TROJAN)
				{
					state = TrojanEnemyState.TROJAN;
					GetComponent<MeshFilter>().mesh = TrojanMesh.GetComponent<MeshFilter>().mesh;
				}
				
				SetTarget(curTarget);
			}
			else
			{
				timer += Time.deltaTime;
			}
			break;
		case TrojanEnemyMotionState.MOVING:
			// Arriving within inTargetRange switches to the server mesh and holds position via
			// Idle.
			if((target - transform.position).magnitude < inTargetRange)
			{
				// Reset timer.
				// Set state to idle.
				// Play mouse idle animation.
				timer = 0;
				motionState = TrojanEnemyMotionState.IDLE;
				Idle();
			}
			break;
		default:
			break;
		}
		base.Update();
	}
	
	//Overridden
	protected override bool CheckPlayerCondition ()
    {
		// The trigger distance is inPlayerRange while moving but twice inTargetRange while idle:
		// with inTargetRange 1, an idle trojan reacts inside 2 units.
		if((motionState == TrojanEnemyMotionState.MOVING && (player.transform.position - transform.position).magnitude < inPlayerRange) ||
		   (motionState == TrojanEnemyMotionState.IDLE && (player.transform.position - transform.position).magnitude < 2.0f*inTargetRange))
		{
			motionState = TrojanEnemyMotionState.MOVING;
			if(state != TrojanEnemyState.HUMAN)
			{
				state = TrojanEnemyState.HUMAN;
				Mesh mesh = null;
				if(HumanMesh.GetComponent<SkinnedMeshRenderer>() != null)
					mesh = HumanMesh.GetComponent<SkinnedMeshRenderer>().sharedMesh;
				// The MeshFilter mesh wins when both renderers are present.
				if(HumanMesh.GetComponent<MeshFilter>() != null)
					mesh = HumanMesh.GetComponent<MeshFilter>().sharedMesh;
				GetComponent<MeshFilter>().mesh = mesh;
			}
			
			target = player.transform.position;
			return true;
		}
		return false;
    }

	protected override void ActionAtTarget ()
	{
		GetComponent<NavMeshAgent>().destination = transform.position;
	}

	protected override void ActionAtPlayer ()
	{
		if((player.transform.position - transform.position).magnitude < inTargetRange)
		{
			Player pScript = player.GetComponent<Player>();
			if(pScript != null)
			{
				// The push vector is the raw offset times pushStrength, so it grows with distance
				// up to inTargetRange.
				pScript.TakeDamage(damage, (player.transform.position - transform.position)*pushStrength);
			}
		}
	}

	/// <summary>
	/// Sets only target; unlike MouseAI's SetTarget, it touches no animator.
	/// </summary>
	public void SetTarget(Vector3 location)
	{
		target = location;
	}
	
	public void Idle()
	{
		// Switch to server.
		state = TrojanEnemyState.SERVER;
		GetComponent<MeshFilter>().mesh = ServerMesh.GetComponent<MeshFilter>().mesh;
		target = transform.position;
	}
}
