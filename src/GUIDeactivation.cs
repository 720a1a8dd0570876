/*
 * Hides or destroys targetUI on request and does nothing when it is unset.
 */
using UnityEngine;

public class GUIDeactivation : MonoBehaviour {

public GameObject targetUI;

public void DeactivateTarget()
{
	if(targetUI != null)
	{
		targetUI.SetActive(false);
	}
}

public void DestroyTarget()
{
	if(targetUI != null)
	{
		Destroy(targetUI);
	}
}

}
