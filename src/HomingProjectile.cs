/*
 * Homing missile that starts with initialVelocity, collects enemies entering its trigger, and each
 * frame pushes toward the earliest one still inside, or along the player's facing when none
 * remain. It explodes after explodeTime seconds or when HomingCollisionTrigger calls Explode.
 */
using UnityEngine;
using System.Collections.Generic;

public class HomingProjectile : A_Projectile 
{
	
    private GameObject player;
    private List<GameObject> enemies;
	
    public float explodeTime = 10;
    public Vector3 initialVelocity = Vector3.zero;

	// Use this for initialization
	void Start () 
    {
        enemies = new List<GameObject>();

        player = GameObject.FindGameObjectWithTag("Player");
        Invoke("Explode", explodeTime);

        rigidbody.velocity = initialVelocity;
	}
	
	// Update is called once per frame
	protected override void Update () 
    {
        // Enemies destroyed inside the trigger send no exit, so they are dropped here.
        enemies.RemoveAll(enemy => enemy == null);
        if(enemies.Count == 0)
        {
            rigidbody.AddForce(player.transform.forward * speed * Time.deltaTime);
        }else if(enemies.Count > 0)
        {
            // Steering force is ten times the idle thrust; with speed 30 that is 300 times
            // deltaTime toward the target versus 30 along the player's facing.
            rigidbody.AddForce((enemies[0].transform.position - transform.position).normalized * speed * 10 * Time.deltaTime);
        }
	}

    public void Explode()
    {
        if(deathParticle != null)
        {
            Instantiate(deathParticle, transform.position, transform.rotation);
        }
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Replaces the base handler: contacts only add targets and deal no damage.
    /// </summary>
    protected override void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Enemy")
        {
            enemies.Add(other.gameObject);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if(other.tag == "Enemy")
        {
            enemies.Remove(other.gameObject);
        }
    }
}
