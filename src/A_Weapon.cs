/*
 * Shared weapon base: Fire spawns parentProjectile at shootLocation with the weapon's rotation and
 * gives each A_Projectile under the spawned object the weapon's forward direction in that object's
 * local space.
 */
using UnityEngine;

public abstract class A_Weapon : MonoBehaviour {

	public Transform shootLocation;
	public GameObject parentProjectile;

	public float variance;
	public Animator anim;

	// Update is called once per frame
	protected virtual void Update () {
	
	}

	

	void OnDrawGizmos() {
		Gizmos.DrawSphere(shootLocation.position, .1f);
	}
	public virtual void Fire() {
		GameObject go = Instantiate(parentProjectile, shootLocation.position, transform.rotation) as GameObject;
		A_Projectile[] children = go.GetComponentsInChildren<A_Projectile>();
		foreach( A_Projectile child in children) {
			child.Init(go.transform.InverseTransformDirection(gameObject.transform.forward));
		}
		// The whole spawned group is destroyed five seconds after firing.
		Destroy(go, 5.0f);
	}

}
