/*
 * Re-aims target at the player every frame, then runs the base nav-mesh update.
 */
using UnityEngine;

public class FocusPlayerAI : NavMeshAI {
	protected override void Update ()
	{
		target = player.transform.position;
		base.Update();
	}
}
