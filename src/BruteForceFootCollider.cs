/*
 * When a Player-tagged object enters this trigger, it takes the parent A_AI's damage and is pushed
 * away from the parent with that AI's pushStrength.
 */
using UnityEngine;

public class BruteForceFootCollider : MonoBehaviour {

public Transform parent;
public float collisionSize = 1.0f;

void OnDrawGizmos()
{
	Gizmos.DrawWireSphere(transform.position, collisionSize);
}

void OnTriggerEnter(Collider other)
{
	if(other.tag == "Player")
	{
		Player player = other.GetComponent<Player>();
		
		if(player != null)
		{
			player.TakeDamage(parent.GetComponent<A_AI>().damage, (other.transform.position - parent.position).normalized * parent.GetComponent<A_AI>().pushStrength);
		}
	}
}

}
