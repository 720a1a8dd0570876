/*
 * Drives a rolling enemy that idles and wanders until the player is within agroRange, then chases
 * on the nav mesh while spinning its visual child. Inside attackRange it stops the agent and
 * starts SpawnBubbles. That coroutine tilts the visual, launches two spawned enemies and keeps
 * Spawned true through a cooldown, so attacks cannot overlap. Moving out of range by a margin of
 * one extra unit drops it back to roaming.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RollerBallAI : NavMeshAI
{
	private RollerBallState state;
	private float timer;
	private Enemy script;
	/// <summary>
	/// Visual child that spins while moving and tilts during attacks; its forward direction sets
	/// the spawn direction.
	/// </summary>
	public	GameObject RollRanderer;
	public float agroRange = 10;
	public float attackRange = 5;
	public float idleDuration = 1f;
	private bool Spawned = false;

	protected override void Start()
	{
		state = RollerBallState.IDLE;
		base.Start();
	}
	
	protected override void Update ()
	{
		// Seeing if I should be static.
		Vector3 distance = player.transform.position - transform.position;
		if(isStatic && distance.magnitude <= agroRange)
		{
			RaycastHit hit;
			Vector3 rayStart = GetComponent<Enemy>().RendererGameObject.renderer.bounds.center + transform.TransformDirection(Vector3.forward); // May want to place this further forward.
			distance = player.transform.position - rayStart; // Getting slight differences between the teo raycasts.
			bool rayHit = Physics.Raycast(rayStart, distance, out hit, agroRange);

			if(rayHit)
			{
				if(hit.collider.gameObject == player || hit.collider.gameObject.layer == 8)
				{
					isStatic = false;
				}
			}
		}
		
		if(!isStatic)
		{
			switch(state)
			{
			case RollerBallState.IDLE:
				anim.SetBool("isPlayerClose", false);
				if(timer >= idleDuration)
				{
					target = FindNewTargetLocation();
					Transition(RollerBallState.ROAMING);
				}
				else
				{
					timer += Time.deltaTime;
				}
				break;
			case RollerBallState.ROAMING:
				anim.SetBool("isPlayerClose", false);
				if(CheckTargetCondition())
				{
					ActionAtTarget();
				}
				else
				{
					MoveTowardTarget();
				}
				// The chase starts at agroRange and stops at agroRange+1 (for example 10 and 11),
				// so a player on the boundary does not flip the state every frame.
				if((player.transform.position - transform.position).magnitude <= agroRange)
				{
					Transition(RollerBallState.MOVING);
				}
				break;
			case RollerBallState.MOVING:
				target = player.transform.position;
				if((transform.position - target).magnitude <= attackRange)
				{
					// The agent is disabled for the attack and re-enabled only when the player
					// leaves attack range.
					StopNavMesh();
					target = player.transform.position;
					Transition (RollerBallState.ATTACKING);
				}
				else
				{
					MoveTowardTarget();
					GetComponent<Enemy>().PlaySound(1);
				}
				if((player.transform.position - transform.position).magnitude > agroRange + 1)
				{
					Transition (RollerBallState.ROAMING);
				}
				break;
			case RollerBallState.ATTACKING:
				if(!Spawned)
				{
					// Holds position by making its own spot the target when the attack starts.
					target = transform.position;
					StartCoroutine(SpawnBubbles());
					Spawned = true;
				}
				// Leaving attackRange+1 ends the attack but leaves the coroutine running; only its
				// final reset of Spawned, after the cooldown, lets another attack start.
				if((transform.position - player.transform.position).magnitude > attackRange+1 )
				{			
					Transition(RollerBallState.ROAMING);
					StartNavMesh();
				}
				else
				{
					timer += Time.deltaTime;
				}
				break;
			default:
				break;
			}
		}
	}

	protected override void MoveTowardTarget ()
	{
		GetComponent<NavMeshAgent>().destination = target;

		// Rotates about the visual's own right axis, through its own origin, at 540/π ≈ 171.9
		// degrees per second.
		RollRanderer.transform.RotateAround(RollRanderer.transform.TransformPoint(Vector3.zero), RollRanderer.transform.TransformDirection(Vector3.right), 540f * Time.deltaTime / Mathf.PI);
	}

	/// <summary>
	/// Empty override: nothing runs for this enemy when the base calls it.
	/// </summary>
	protected override void ActionAtPlayer ()
	{
	}

	/// <summary>
	/// Returns to IDLE so the wait timer restarts, then the base halts the agent.
	/// </summary>
	protected override void ActionAtTarget ()
	{
		// Hacky way around this, but seems to work. 
			Transition(RollerBallState.IDLE);
			base.ActionAtTarget ();
	}

	void StopNavMesh()
	{
		GetComponent<NavMeshAgent>().enabled = false;
	}
	
	void StartNavMesh()
	{
		GetComponent<NavMeshAgent>().enabled = true;
	}
	
	void Transition(RollerBallState state)
	{
		timer = 0;
		this.state = state;
	}

	/// <summary>
	/// Runs once per attack: a tilt, two launches 0.25 s apart, then a 5 s cooldown before Spawned
	/// and the animator flag are reset.
	/// </summary>
	IEnumerator SpawnBubbles()
	{

		Quaternion beginQ = RollRanderer.transform.localRotation;
		Quaternion endQ = Quaternion.Euler(new Vector3(-60f, 0f, 0f));
		float secondsElapsed = 0.0f;
		float totalTime = 0.33f;
		GetComponent<Enemy>().PlaySound(1);
		while( secondsElapsed <= totalTime )
		{
			// t climbs from 0 toward 1. The loop can exit before t reaches 1, so endQ is assigned
			// exactly afterwards.
			float t = (secondsElapsed / totalTime) ;
			RollRanderer.transform.localRotation = Quaternion.Lerp(beginQ,endQ,t);
			yield return new WaitForEndOfFrame();
			secondsElapsed += Time.deltaTime;
		}
		RollRanderer.transform.localRotation = endQ;
		Animator anim = GetComponent<Animator>();
		anim.SetBool("isPlayerClose", true);
		yield return new WaitForSeconds(0.33f);
		GetComponent<Enemy>().PlaySound(2);
		EnemySpawner es = GetComponent<EnemySpawner>();
		for(int i=0; i<2;i++)
		{
			
			// Ends early if the collider is gone, leaving Spawned and isPlayerClose as they were.
			if(this.collider == null)
			{
				yield break;
			}
			// Each axis is jittered by up to ±0.25 around the visual's forward direction.
			Vector3 rand = new Vector3(Random.Range(-0.25f, 0.25f), Random.Range(-0.25f, 0.25f), Random.Range(-0.25f, 0.25f));
			es.SpawnEnemy(RollRanderer.transform.forward+rand);
			yield return new WaitForSeconds(.25f);
		}
		yield return new WaitForSeconds(5f);
		Spawned = false;
		anim.SetBool("isPlayerClose", false);
	
	}
}
