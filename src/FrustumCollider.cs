/*
 * Forwards Unity trigger enter and exit callbacks on this object to subscribers, doing nothing
 * when none are attached.
 */
using UnityEngine;

public class FrustumCollider : MonoBehaviour {
	public delegate void TriggerEvent(Collider other);
	public event TriggerEvent EnteredFrustum;
	public event TriggerEvent ExitedFrustum;
	
	void OnTriggerEnter(Collider other) {
		if(EnteredFrustum != null) EnteredFrustum(other);
	}
	
	void OnTriggerExit(Collider other) {
		if(ExitedFrustum != null) ExitedFrustum(other);
	}
}
