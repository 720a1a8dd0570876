/*
 * Stops the player's jump when this trigger meets any collider not tagged Player, via the player's
 * MobileControls.
 */
using UnityEngine;

public class HeadCollider : MonoBehaviour {

	public GameObject player;
	private MobileControls controls;

	// Use this for initialization
	void Start () {
        controls = player.GetComponent<MobileControls>();
	}
	
	void OnTriggerEnter(Collider other) {
        if (other.tag != "Player")
        {
            controls.StopJump();
        }
	}
}
