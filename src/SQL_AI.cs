/*
 * Drives an enemy that idles and wanders, then chases the player on the nav mesh and lashes out
 * with its tail collider, which is enabled only during a one-second attack. In this Update, MOVING
 * is left only by attacking, so once provoked the enemy alternates between chasing and attacking.
 */
using UnityEngine;

public class SQL_AI : NavMeshAI
{
	public Collider tailCollider;
	private SQLState state;
	private float timer;
	private Enemy script;
	public float agroRange = 15;
	public float attackRange = 2;
	public float idleDuration = 1f;

	protected override void Start()
	{
		// Off until ATTACKING, so the tail connects only during an attack.
		tailCollider.enabled = false;
		state = SQLState.IDLE;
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
			case SQLState.IDLE:
				anim.SetBool("isMoving", false);
				anim.SetBool("isAttacking", false);
				if(timer >= idleDuration)
				{
					target = FindNewTargetLocation();
					Transition(SQLState.ROAMING);
				}
				else
				{
					timer += Time.deltaTime;
				}
				break;
			case SQLState.ROAMING:
				anim.SetBool("isMoving", true);
				anim.SetBool("isAttacking", false);
				if(CheckTargetCondition())
				{
					ActionAtTarget();
				}
				else
				{
					MoveTowardTarget();
				}
				// Here it is provoked by distance alone; the line-of-sight ray only wakes a static
				// enemy.
				if((player.transform.position - transform.position).magnitude <= agroRange)
				{
					Transition(SQLState.MOVING);
					GetComponent<Enemy>().PlaySound(1);
				}
				break;
			case SQLState.MOVING:
				anim.SetBool("isMoving", true);
				anim.SetBool("isAttacking", false);
				target = player.transform.position;
				if((transform.position - target).magnitude <= attackRange)
				{


					Vector3 targetDir = target - transform.position;
					float step = 360f;
					// A 360-radian step exceeds any angle, so it snaps to face the player in one
					// call.
					Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0F);
					Debug.DrawRay(transform.position, newDir, Color.red);
					transform.rotation = Quaternion.LookRotation(newDir);

					// The agent is turned off so the enemy holds still for the swing; ATTACKING
					// re-enables it after one second.
					StopNavMesh();
					target = player.transform.position + (player.transform.position - transform.position).normalized * 5;
					Transition (SQLState.ATTACKING);
					GetComponent<Enemy>().PlaySound(4);
				}
				else
				{
					MoveTowardTarget();
					GetComponent<Enemy>().PlaySound(3);
				}
				break;
			case SQLState.ATTACKING:
				// Re-enabled on every frame of the attack. After 1 s the agent and collider are
				// reset and the chase resumes.
				tailCollider.enabled = true;
				anim.SetBool("isMoving", false);
				anim.SetBool("isAttacking", true);
				if(timer >= 1f)
				{			
					StartNavMesh();
					tailCollider.enabled = false;
					Transition(SQLState.MOVING);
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
	
	/// <summary>
	/// Empty override: nothing runs here when the base calls it.
	/// </summary>
	protected override void ActionAtPlayer ()
	{
	}
	
	/// <summary>
	/// Reaching a wander point restarts the idle wait, and the base then parks the agent at its
	/// position.
	/// </summary>
	protected override void ActionAtTarget ()
	{
		Transition(SQLState.IDLE);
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
	
	void Transition(SQLState state)
	{
		timer = 0;
		this.state = state;
	}
}
