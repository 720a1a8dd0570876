/*
 * Short-lived blast whose collider stays enabled for its first frames, then is switched off; the
 * object is removed after one second.
 */
using UnityEngine;

public class ExplosionProjectile : A_Projectile
{
	void Start ()
    {
        Destroy(gameObject, 1f);
	}
	
	// Update is called once per frame
	protected override void Update () 
    {
        if(!colliderEnabled)
        {
            collider.enabled = false;
        }

        if(collider.enabled)
        {
            colliderEnabled = false;
        }
	}

    bool colliderEnabled = true;
}
