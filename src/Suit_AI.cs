/*
 * Drives a suit enemy that wanders, chases, and throws an orb held in its left hand. During
 * ATTACKING it turns toward a point past the player and shows the orb in hand from 0.5 s. From 1 s
 * it reparents the orb to itself and pushes it forward, and after 4 s ResetOrb returns the orb and
 * sends the suit to ROAMING. OrbAI calls ResetOrb early when the orb reaches the player.
 * Transition also sets the agent speed: 6 when chasing, 2 when roaming.
 */
using UnityEngine;

public class Suit_AI : NavMeshAI
{
	public Collider tailCollider;
	public Transform LeftHand;
	private SuitState state;
	private float timer;
	private Enemy script;
	public float agroRange = 15;
	public float attackRange = 2;
	public float idleDuration = 1f;
	
	protected override void Start()
	{
		// Starts disabled; ATTACKING toggles the orb's GameObject active state rather than this
		// flag.
		tailCollider.enabled = false;
		state = SuitState.IDLE;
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
			case SuitState.IDLE:
				anim.SetBool("isWalking", false);
				anim.SetBool("isRunning", false);
				anim.SetBool("isAttacking", false);
				if(timer >= idleDuration)
				{
					target = FindNewTargetLocation();
					Transition(SuitState.ROAMING);
				}
				else
				{
					timer += Time.deltaTime;
				}
				break;
			case SuitState.ROAMING:
				anim.SetBool("isWalking", true);
				anim.SetBool("isRunning", false);
				anim.SetBool("isAttacking", false);
				if(CheckTargetCondition())
				{
					ActionAtTarget();
				}
				else
				{
					MoveTowardTarget();
				}
				if((player.transform.position - transform.position).magnitude <= agroRange)
				{
					Transition(SuitState.MOVING);
				}
				break;
			case SuitState.MOVING:
				anim.SetBool("isWalking", false);
				anim.SetBool("isRunning", true);
				anim.SetBool("isAttacking", false);
				target = player.transform.position;
				if((transform.position - target).magnitude <= attackRange)
				{
					StopNavMesh();
					// The aim point is 5 units past the player, along the line from a point one
					// unit above the suit.
					target = player.transform.position + (player.transform.position - (transform.position + Vector3.up)).normalized * 5;
					Transition(SuitState.ATTACKING);
					GetComponent<Enemy>().PlaySound(3);
				}
				else
				{
					MoveTowardTarget();
					GetComponent<Enemy>().PlaySound(2);
				}
				break;
			case SuitState.ATTACKING:
				anim.SetBool("isWalking", false);
				anim.SetBool("isRunning", false);
				anim.SetBool("isAttacking", true);
				// Not flattened, so the suit may pitch as well as turn, by at most 10*deltaTime
				// radians per frame.
				Vector3 targetDir = target - (transform.position + Vector3.up);
				float step = 10 * Time.deltaTime;
				Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0F);
				Debug.DrawRay(transform.position, newDir, Color.red);

				transform.rotation = Quaternion.LookRotation(newDir);

				if(timer >= 0.5f && timer < 1f)
				{
					tailCollider.gameObject.SetActive(true);
					tailCollider.gameObject.transform.parent = LeftHand;
					tailCollider.gameObject.transform.localPosition = new Vector3(0f, -0.15f, 0.1f);
					tailCollider.gameObject.transform.LookAt(player.transform);
				}

				// From 1 s on, each frame reparents the orb to the suit (keeping its world pose),
				// moves it 0.1 local units forward and re-aims it at the player.
				if(timer >= 1f)
				{	
					tailCollider.gameObject.transform.parent = transform;
					tailCollider.gameObject.transform.localPosition += new Vector3(0f,0f,0.1f);
					tailCollider.gameObject.transform.LookAt(player.transform);
				}

				if(timer >= 4f)
				{			
					ResetOrb();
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
	/// Returns to ROAMING, not MOVING. If the player is still within agroRange, the next ROAMING
	/// frame switches back to the chase.
	/// </summary>
	public void ResetOrb()
	{
		StartNavMesh();
		tailCollider.gameObject.SetActive(false);
		tailCollider.gameObject.transform.parent = LeftHand;
		tailCollider.gameObject.transform.localPosition = new Vector3(0,-0.15f, 0.1f);
		tailCollider.gameObject.transform.localRotation = Quaternion.identity;
		Transition(SuitState.ROAMING);
	}

	/// <summary>
	/// The orb is stowed before the base disables the AI, so it is never left in flight.
	/// </summary>
	public override void DisableAI ()
	{
		ResetOrb();
		base.DisableAI ();
	}
	
	protected override void ActionAtPlayer ()
	{
	}
	
	protected override void ActionAtTarget ()
	{
		Transition(SuitState.IDLE);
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
	
	void Transition(SuitState state)
	{
		timer = 0;
		this.state = state;

		// Other states keep whatever speed was last set.
		if(state == SuitState.MOVING)
		{
			GetComponent<NavMeshAgent>().speed = 6;
		}
		else if(state == SuitState.ROAMING)
		{
			GetComponent<NavMeshAgent>().speed = 2;
		}
	}
}
