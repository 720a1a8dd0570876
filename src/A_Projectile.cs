/*
 * Base for projectiles that need a Rigidbody: the spawner calls Init with a direction, the default
 * Update moves the object along it each frame, and trigger contact damages enemies and ends the
 * projectile. Subclasses override Update or OnTriggerEnter to change either part.
 */
using UnityEngine;


[RequireComponent(typeof(Rigidbody))]
public abstract class A_Projectile : MonoBehaviour {

    public GameObject deathParticle;

    //Projectile Variables
    public float speed = 30;
    public float damage = 10;

    [HideInInspector]
    public Vector3 dir;


    //Spawns by spaceship, set its direction.
    public void Init(Vector3 dir)
    {
        // Normalized so speed alone sets the distance covered per second.
        this.dir = dir.normalized;
    }

    //Default Update, Translates toward dir.
    protected virtual void Update()
    {
        transform.Translate(dir * speed * Time.deltaTime);
    }

    //When triggered with enemy
    protected virtual void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Enemy" && (other.gameObject != null))
        {
            Enemy enemy = other.GetComponent<Enemy>();
            enemy.TakeDamage(damage, Vector3.zero);

        }
        // Player, head, view-frustum and other projectile colliders pass through; any other
        // contact ends the projectile, but only when a death particle is assigned.
        if(other.tag != "Player" && other.name != "HeadCollider" && other.name != "ViewFrustum" && other.tag != "Projectile")
        {
            if(deathParticle != null)
            {
                var myDeath = Instantiate(deathParticle, transform.position, transform.rotation) as GameObject;
                Destroy(myDeath, 0.6f);
                Destroy(this.gameObject);
            }
        }
    }


}
