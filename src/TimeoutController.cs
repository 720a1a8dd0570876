using UnityEngine;

/// <summary>
/// Returns to the "Start" scene after timeBeforeTimeout seconds with no touch or mouse press.
/// </summary>
public class TimeoutController : MonoBehaviour
{
    //Timer
    private float timer;

    //Variable that can be changed
    public float timeBeforeTimeout = 100;

    void Update() 
    {
        //If has input...
        if(Input.touches.Length > 0 || Input.GetMouseButtonDown(0))
        {
            // Any touch or left click restarts the idle count.
            timer = 0;
        }
        //Otherwise count
        else
        {
            timer += Time.deltaTime;

            //If exceed time, 
            if(timer >= timeBeforeTimeout)
            {
                Application.LoadLevel("Start");
            }
        }
    }


}
