/*
 * Drives a bubble enemy: it glides toward its target, switches an animator flag and sound by
 * player distance, and dies on reaching the player or is destroyed on hitting an obstacle.
 */
using UnityEngine;

public class BubbleAI : BasicAI
{
	protected override void ActionAtPlayer()
	{
		base.ActionAtPlayer();

		Enemy script = GetComponent<Enemy>();
		if (script != null)
		{
			script.PlaySound(0);
			script.DeathWithoutDamage();
		}
	}

	protected override void MoveTowardTarget ()
	{
		Vector3 distanceFromPlayer = target - transform.position;
		
		Animator anim = GetComponent<Animator>();
		if(anim != null && anim.avatar != null)
		{
			Enemy script = GetComponent<Enemy>();
			// Squared distance below 9 means closer than 3 units.
			if(distanceFromPlayer.sqrMagnitude < 9.0f)
			{
				if(script != null)
					script.PlaySound(2);
				anim.SetBool("isPlayerClose", true);
			}
			else
			{
				if(script != null)
					script.PlaySound(1);
				anim.SetBool("isPlayerClose", false);
			}
		}

		// Covers deltaTime*2 of the remaining gap each frame, so it slows near the target.
		transform.position = Vector3.Lerp(transform.position, target, Time.deltaTime*2);
		transform.LookAt(target);
	}

	protected virtual void OnCollisionEnter(Collision other)
	{
		if(other.collider.tag == "Obstacle")
		{
			Destroy(this.gameObject);
		}
	}
}
