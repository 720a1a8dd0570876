/*
 * Relays enemy or obstacle trigger contacts from its own collider to the assigned homing
 * projectile's Explode.
 */
using UnityEngine;

public class HomingCollisionTrigger : MonoBehaviour 
{
    public HomingProjectile parent;

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Enemy" || other.tag == "Obstacle")
        {
            Debug.Log(other.tag);
            parent.Explode();
        }
    }
}
