/*
 * Grenade launched along the player's facing that bursts into its death particle on hitting an
 * enemy or after explodeTime seconds.
 */
using UnityEngine;

public class GrenadeProjectile : A_Projectile 
{
    public float explodeTime = 3;

    void Start ()
    {
        Invoke("Explode", explodeTime);

        rigidbody.velocity = GameObject.FindGameObjectWithTag("Player").transform.forward * speed;
	}

    void Explode()
    {
        if(deathParticle != null)
        {
            Instantiate(deathParticle, transform.position, transform.rotation);
        }
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Left empty to drop the base trigger damage and destruction.
    /// </summary>
    protected override void OnTriggerEnter(Collider other)
    {

    }

    /// <summary>
    /// Left empty so the Rigidbody velocity, not Translate, moves the grenade.
    /// </summary>
    protected override void Update()
    {
        
    }

    void OnCollisionEnter(Collision other)
    {
        if(other.gameObject.tag == "Enemy")
        {
            Explode();
        }
    }

}
