using UnityEngine;

/// <summary>
/// Spins the object about its local Z axis at spinSpeed degrees per second.
/// </summary>
public class SpinGameObject : MonoBehaviour 
{
    public float spinSpeed = 100;
	
	// Update is called once per frame
	void Update () 
    {
        transform.Rotate(0, 0, Time.deltaTime * spinSpeed);
	}
}
