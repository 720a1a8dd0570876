/*
 * Idle and moving states for the mouse swarm enemy type.
 */
using UnityEngine;


	public enum MouseSwarmEnemyState
	{
		IDLE,
		MOVING

	}
