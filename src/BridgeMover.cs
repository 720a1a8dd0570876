/*
 * Carries the player with a moving platform: while a collider named "Player" is inside the
 * trigger, each frame's change in this object's position is passed to that player's
 * CharacterController.Move.
 */
using UnityEngine;

public class BridgeMover : MonoBehaviour {

Vector3 oldPosition;
Vector3 newPosition;

CharacterController playerController;

void Start()
{
	oldPosition = newPosition = transform.position;
}

void Update()
{
	newPosition = transform.position;
	
	if(newPosition != oldPosition && playerController != null)
	{
		playerController.Move(newPosition - oldPosition);
	}

	// Updated every frame even with no rider, so a player stepping on never gets movement that
	// built up earlier.
	oldPosition = newPosition;
}

void OnTriggerEnter(Collider other)
{
	if(other.name == "Player")
	{
		playerController = other.gameObject.GetComponent<CharacterController>();
	}
}

void OnTriggerExit(Collider other)
{
	if(other.name == "Player")
	{
		playerController = null;
	}
}

}
