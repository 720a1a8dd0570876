using UnityEngine;
using System.Collections;

public class MouseAI : NavMeshAI {
	// NavMeshAI has a variable called target that, if not moving, should be
	// the current position, because it means they're there.
	public bool isIdleSet;

	// Gets programmed in to move to a new location after a delay.
	public void StartMoving(Vector3 location, float delay)
	{
		StartCoroutine(DelayStartMoving(location, delay));
	}
	
	// Should really only be used for the above function about this.
	// Turns on the moving animation and sets the new target.
	protected void SetTarget(Vector3 location)
	{
		if(anim != null)
			anim.SetBool("isMoving", true);

		target = location;
	}

	// 0 is for grooming.
	// 1 is for the wall sniffing.
	public void SetIdleAnimType(int type)
	{
		if(anim != null)
			anim.SetInteger("idleType", type);
	}

	protected override void MoveTowardTarget ()
	{
		base.MoveTowardTarget();
		// Sound 3 is requested every frame the mouse moves.
		GetComponent<Enemy>().PlaySound(3);
	}
	
	public void Idle()
	{
		if(anim != null)
		{
			anim.SetBool("isMoving", false);
			
			int idleType = anim.GetInteger("idleType");
			// Idle types other than 0 and 1 play no sound.
			if(idleType == 0)
			{
				GetComponent<Enemy>().PlaySound(1);
			}
			else if(idleType == 1)
			{
				GetComponent<Enemy>().PlaySound(2);
			}
		}
		// Setting target to the current position marks the mouse as arrived.
		target = transform.position;
	}
	
	IEnumerator DelayStartMoving(Vector3 location, float delay)
	{
		yield return new WaitForSeconds(delay);
		SetTarget(location);
		isIdleSet = false;
	}
}
