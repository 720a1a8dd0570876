/*
 * Stuns enemies it touches by turning off their NavMeshAgent and A_AI, then a coroutine turns them
 * back on after stunDuration; the projectile destroys itself after twice that time.
 */
using UnityEngine;

public class StunProjectile : A_Projectile {
	public float stunDuration = 3.0f;
	private bool colliderEnabled = true;

	// Use this for initialization
	protected void Start () {
		Destroy(gameObject, stunDuration*2);
	}
	
	// Update is called once per frame
	protected override void Update () {
		// The first Update only clears the flag while the collider is on, and the next Update
		// turns the collider off, so hits register only briefly after spawn.
		if(!colliderEnabled){
			collider.enabled = false;
		}
		
		if(collider.enabled) {
			colliderEnabled = false;
		}
	}

	protected override void OnTriggerEnter(Collider other){
		if(other.tag == "Enemy"){
			SetEnemyStun(other.gameObject, true);
			StartCoroutine(ReEnable(other.gameObject, stunDuration));
		}
	}

	private System.Collections.IEnumerator ReEnable(GameObject enemy, float delay){
		yield return new WaitForSeconds(delay);
		// The enemy may have been destroyed during the delay.
		if(enemy != null) {
			SetEnemyStun(enemy, false);
		}
	}

	private void SetEnemyStun(GameObject enemy, bool stunned){
		//disable script and nav agent
		NavMeshAgent nav = enemy.GetComponent<NavMeshAgent>();
		A_AI ai = enemy.GetComponent<A_AI>();
		if(nav != null){
			nav.enabled = !stunned;
		}

		if(ai != null){
			ai.enabled = !stunned;
		}
	}
}
