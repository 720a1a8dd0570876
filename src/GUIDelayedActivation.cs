/*
 * Hides targetUI at Start and shows it again after delay seconds through Invoke by name.
 */
using UnityEngine;

public class GUIDelayedActivation : MonoBehaviour {

public GameObject targetUI;	
public float delay = 1.0f;

void Start()
{
	targetUI.SetActive(false);
	Invoke("ActivateTarget", delay);
}

void ActivateTarget()
{
	if(targetUI != null)
	{
		targetUI.SetActive(true);
	}
}

}
