/*
 * Slides a door between its start position and an open position. Update eases it toward
 * targetPosition, and the Player entering or leaving the trigger switches that target and raises
 * the DOOR audio event when ProgressHandler.CanAccess(levelNumber) allows.
 */
using UnityEngine;

public class TriggerDoor : MonoBehaviour
{
    public int levelNumber;
    public GameObject door;
    public Vector3 openPosition;
    Vector3 closePosition;
    Vector3 targetPosition;
    // Use this for initialization
    void Start()
    {
        // The inspector value is an offset that becomes a world position here; for example, a
        // start of (0,0,0) plus (0,3,0) gives (0,3,0).
        openPosition = door.transform.position + openPosition;
        closePosition = door.transform.position;
        targetPosition = closePosition;

    }

    void Update()
    {

        if ((door.transform.position - targetPosition).magnitude > 0.01f)
        {
            // Each frame the door covers a fraction of the remaining gap, so it slows near the
            // target and stops within 0.01 units.
            door.transform.position = Vector3.Lerp(door.transform.position, targetPosition, Time.deltaTime*2);

        }

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player"  )
        {
              if(ProgressHandler.CanAccess(levelNumber))
              {
                  targetPosition = openPosition;


                  Player player = other.gameObject.GetComponent<Player>();
                  if (player != null)
                  {
                      player.RaiseSimpleAudioEvent(SimpleAudioEventType.DOOR);
                      
                  }

             }
        }


    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" )
        {
            if(ProgressHandler.CanAccess(levelNumber))
              {
                targetPosition = closePosition;
                

                  Player player = other.gameObject.GetComponent<Player>();
                  if (player != null)
                  {
                      player.RaiseSimpleAudioEvent(SimpleAudioEventType.DOOR);
                      
                  }

              }
        }


    }
}
