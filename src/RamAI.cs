/*
 * Runs a ram enemy as a timed state machine. It idles and wanders until the player is within
 * agroRange, chases on the nav mesh, turns in place to charge, then rams in a straight line with
 * the agent disabled. A ram ends by striking the player (knockback, then taunt), sliding past
 * (RAM_NOTHING), or hitting an obstacle (wall hit, then a stun window). Every change goes through
 * Transition, which zeroes the shared timer and sets exactly the matching animator flag. The ram
 * is invincible except while STUNNED.
 */
using UnityEngine;

public class RamAI : NavMeshAI
{
	private RamState state;
	private float timer;
	private Vector3 ramDirection;
	private RamEnemy script;

	private string[] animConditions;

	private bool playerHit;

	private bool aggressive;

	public float agroRange = 15;
	public float chargeRange = 10;
	public float idleDuration = 1f;
	public float chargeDuration = 3f;
	public float stunnedDuration = 5f;
	public float tauntDuration = 3f;
	public float ramDuration = 3f;
	
	public float ramSpeed = 10;
	public float runSpeed = 10;
	public float runAcceleration = 8;

	protected override void Start()
	{
		state = RamState.IDLE;
		base.Start();
		// The as-cast requires the Enemy component to be a RamEnemy, since SetInvincible is called
		// on it straight away.
		script = enemyScript as RamEnemy;

		script.SetInvincible(true);

		// Entries must spell RamState names exactly, because Transition matches them against
		// state.ToString(). IDLE has no entry, so entering IDLE clears all ten flags.
		animConditions = new string[10]{"MOVING", "CHARGING", "RAM_WALL", "RAM_PLAYER", "RAMMING", "RAM_NOTHING", "TAUNTING", "STUNNED", "STUNNED_RECOVERY", "ROAMING"};
	}

	protected override void Update ()
	{
		// Seeing if I should be static.
		Vector3 distance = player.transform.position - transform.position;
		// A static ram wakes only when the player is within agroRange and a ray from one unit
		// ahead of its renderer's centre first hits the player or something on layer 8.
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
			case RamState.IDLE:
				if(timer >= idleDuration)
				{
					target = FindNewTargetLocation();
					Transition(RamState.ROAMING);
				}
				else
				{
					timer += Time.deltaTime;
				}
				break;
			case RamState.ROAMING:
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
					aggressive = true;
					Transition(RamState.MOVING);
				}
				break;
			case RamState.MOVING:
				GetComponent<NavMeshAgent>().acceleration = runAcceleration;
				GetComponent<NavMeshAgent>().speed = runSpeed;
				target = player.transform.position;
				if((transform.position - target).magnitude <= chargeRange)
				{
					StopNavMesh();
					// The aim point overshoots the player by 5 units along the approach line: a
					// ram at (0,0,0) and a player at (6,0,0) give (11,0,0).
					target = player.transform.position + (player.transform.position - transform.position).normalized * 5;
					Transition (RamState.CHARGING);
					GetComponent<Enemy>().PlaySound(4);
				}
				else
				{
					MoveTowardTarget();
				}
				break;
			case RamState.CHARGING:
				// Flattened to the ram's own height so it only yaws, by at most 10*deltaTime
				// radians per frame.
				Vector3 targetDir = new Vector3(target.x, transform.position.y, target.z) - transform.position;
				float step = 10 * Time.deltaTime;
				Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0F);
				Debug.DrawRay(transform.position, newDir, Color.red);

				transform.rotation = Quaternion.LookRotation(newDir);

				if(timer >= chargeDuration)
				{
					target = new Vector3(target.x, transform.position.y, target.z);
					Transition(RamState.RAMMING);
				}
				else
				{
					timer += Time.deltaTime;
				}
				break;
			case RamState.RAMMING:
				if(timer >= ramDuration)
				{
					StartNavMesh();
					// With no contact in time, the target is pushed ramSpeed units further so that
					// RAM_NOTHING keeps sliding.
					target += (target - transform.position).normalized * ramSpeed;
					Transition(RamState.RAM_NOTHING);
					GetComponent<Enemy>().PlaySound(8);
				}
				else
				{
					RamAtTarget();
					timer += Time.deltaTime;
					GetComponent<Enemy>().PlaySound(5);
				}
				
				// This runs after the timer branch, so a player hit in the same frame overrides
				// the switch to RAM_NOTHING.
				if(CheckPlayerCondition())
				{
					target += (target - transform.position).normalized * ramSpeed;
					StartNavMesh();
					Transition(RamState.RAM_PLAYER);
					GetComponent<Enemy>().PlaySound(6);
				}
				
				break;
			case RamState.RAM_PLAYER:
				// Damage lands once, 0.3 s into the hit. At 1.4 s the ram taunts if the hit
				// landed, otherwise it resumes the chase.
				if(timer >= 0.3f && !playerHit)
				{
					// knockback logic
					Vector3 force = (player.transform.position - transform.position).normalized * pushStrength + Vector3.up;
					player.GetComponent<Player>().TakeDamage(damage, force);
					playerHit = true;
				}

				if(timer >= 1.4f)
				{
					if(playerHit)
					{
						Transition(RamState.TAUNTING);
						GetComponent<Enemy>().PlaySound(7);
					}
					else
					{
						Transition (RamState.MOVING);
					}
					playerHit = false;
				}
				else
				{
					timer += Time.deltaTime;
				}
				break;
			case RamState.RAM_WALL:
				if(timer >= 0.43f)
				{
					Transition(RamState.STUNNED);
					GetComponent<Enemy>().PlaySound(10);
				}
				else
				{
					timer += Time.deltaTime;
				}
				break;
			case RamState.RAM_NOTHING:
				if(timer >= 2.2f)
				{
					playerHit = false;
					Transition(RamState.MOVING);
				}
				else
				{
					RamAtTarget();
					// RAM_NOTHING keeps moving for 2.2 s and can still hit the player, at most
					// once because of playerHit.
					if(CheckPlayerCondition() && !playerHit)
					{
						// knockback logic
						Vector3 force = (player.transform.position - transform.position).normalized * pushStrength + Vector3.up;
						player.GetComponent<Player>().TakeDamage(damage, force);
						playerHit = true;
						GetComponent<Enemy>().PlaySound(6);
					}
					timer += Time.deltaTime;
				}
				break;
			case RamState.STUNNED:
				// The ram is vulnerable only inside the stun window, and invincibility returns on
				// leaving it.
				if(timer >= stunnedDuration)
				{
					StartNavMesh();
					script.SetInvincible(true);
					Transition(RamState.STUNNED_RECOVERY);
					GetComponent<Enemy>().PlaySound(11);
				}
				else
				{
					script.SetInvincible(false);
					timer += Time.deltaTime;
				}
				break;
			case RamState.STUNNED_RECOVERY:
				if(timer >= 1f)
				{
					Transition(RamState.MOVING);
				}
				else
				{
					timer += Time.deltaTime;
				}
				break;
			case RamState.TAUNTING:
				if(timer >= tauntDuration)
				{
					StartNavMesh();
					Transition(RamState.MOVING);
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
	/// Touching an obstacle while ramming or sliding ends the charge. RAM_WALL then stands still,
	/// since it never calls RamAtTarget.
	/// </summary>
	void OnCollisionStay(Collision other)
	{
		if(state == RamState.RAMMING || state == RamState.RAM_NOTHING)
		{
			if(other.collider.tag == "Obstacle")
			{
				Transition(RamState.RAM_WALL);
				GetComponent<Enemy>().PlaySound(9);
			}
		}
	}

	/// <summary>
	/// Only the first call takes effect. ROAMING also sets aggressive, so later calls change
	/// nothing.
	/// </summary>
	public override void Agro ()
	{
		if(!aggressive)
		{
			aggressive = true;
			Transition (RamState.MOVING);
		}
	}

	/// <summary>
	/// Reaching a wander point returns to IDLE, then the base sets the agent's destination to the
	/// current position.
	/// </summary>
	protected override void ActionAtTarget ()
	{
		Transition(RamState.IDLE);
		base.ActionAtTarget ();
	}

	void RamAtTarget()
	{
		// Skips the step within 0.1 units of the target. The world direction is converted to local
		// space because Translate works in self space, giving ramSpeed units per second.
		if((transform.position-target).magnitude > 0.1f)
			transform.Translate(transform.InverseTransformDirection((target-transform.position).normalized*ramSpeed*Time.deltaTime));
	}

	void StopNavMesh()
	{
		GetComponent<NavMeshAgent>().enabled = false;
	}

	void StartNavMesh()
	{
		GetComponent<NavMeshAgent>().enabled = true;
	}

	/// <summary>
	/// Zeroing the timer here lets every state measure its duration from entry.
	/// </summary>
	void Transition(RamState state)
	{
		timer = 0;
		this.state = state;

		string anim_condition = state.ToString();

		for(int i = 0; i < animConditions.Length; i++)
		{
			if(animConditions[i] == anim_condition)
			{
				anim.SetBool(animConditions[i], true);
				continue;
			}
			else {
				anim.SetBool(animConditions[i], false);
			}
		}
	}
}
