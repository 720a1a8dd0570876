/*
 * Sends a Player-tagged object entering its trigger to ToPosition facing onExitDirection, with an
 * optional exit effect, and keeps its particle systems emitting only while the object named Player
 * is near.
 */
using UnityEngine;

public class Teleporter : MonoBehaviour {

    //Which Model / Transform for toPosition?
    public Transform ToPosition;
    public Vector3 onExitDirection;

    public GameObject onExitParticle;

    public ParticleSystem[] particles;

    private GameObject player;

	// Use this for initialization
	void Start () {
        // Looked up by name, while teleporting checks the tag.
        player = GameObject.Find("Player");

	}
	
	// Update is called once per frame
	void Update () {
        if(player != null)
        {
            // Squared distance avoids a square root: 800 means about 28.3 units.
            if((player.transform.position - transform.position).sqrMagnitude > 800)
            {
                foreach(ParticleSystem p in particles)
                {
                    if(p.enableEmission){
                        p.enableEmission = false;
                    }
                }
            }
            else
            {
                foreach(ParticleSystem p in particles)
                {
                    if(!p.enableEmission)
                    {
                        p.enableEmission = true;
                    }
                }
            }
        }

	}

    //On triggered, to Position
    void OnTriggerEnter(Collider other)
    {

        if(other.tag == "Player")
        {
            // Lifted one unit above ToPosition.
            other.transform.position = ToPosition.position + new Vector3(0, 1, 0);
            other.transform.LookAt(other.transform.position + onExitDirection);


            if(onExitParticle != null)
            {
                // Subtracting (0, -0.5, 0) raises the effect half a unit, one unit ahead of the
                // player.
                GameObject particle = Instantiate(onExitParticle, other.transform.position + other.transform.forward - new Vector3(0, -0.5f, 0), Quaternion.identity) as GameObject;
                // Parented so the effect follows the player until it is removed after three
                // seconds.
                particle.transform.parent = other.transform;

                Destroy(particle, 3f);
            }
            
        }
    }

    void OnDrawGizmos()
    {
        // Editor lines show the link to the destination and the exit direction from it.
        Gizmos.DrawLine(transform.position, ToPosition.position);
        Gizmos.DrawLine(ToPosition.position, ToPosition.position + onExitDirection);
    }
}
