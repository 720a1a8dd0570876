using UnityEngine;

/// <summary>
/// Basic AI that derives from A_AI. Sets target to player and then moves towards the target position.
/// </summary>
public class BasicAI : A_AI {
	
	/// <summary>
	/// Called once per frame, sets target to player and calls base update implementation.
	/// </summary>
	protected override void Update () {
		// Set before base.Update so CheckGrenade can still override it with a grenade position
		// this frame.
		target = player.transform.position;
		base.Update ();
	}
	
	
	/// <summary>
	/// Moves towards target.
	/// </summary>
	protected override void MoveTowardTarget()
	{
		// Fixed step of 0.01 units per frame, not scaled by deltaTime, so speed depends on frame
		// rate.
		transform.Translate((target - transform.position).normalized / 100.0f);
	}
	
}
