/*
 * Level exit trigger: the first time a Player-tagged collider stays inside, it plays the outro
 * audio if a handler exists, plays the tween, records levelNumber as completed, and loads the
 * success screen after levelLoadDelay seconds.
 */
using UnityEngine;

public class TriggerCompleteLevel : MonoBehaviour
{
    public int levelNumber;
    public UIPlayTween tween;
    private bool triggered = false;
    public float levelLoadDelay = 3f;

    void OnTriggerStay(Collider other)
    {
        if ( !triggered)
            if (other.tag == "Player"  )
        {
                
               Player player =  other.gameObject.GetComponent<Player>();
                if (player != null)
                {
                  if(player.HasAudioEventHandler())
                  {
                      player.RaiseSimpleAudioEvent(SimpleAudioEventType.OUTRO);
                      
                  }
                }
                    // This is set even when no Player component is found, so the sequence runs
                    // only once.
                    triggered = true;


            tween.Play(true);


                    ProgressHandler.SetHighestLevelCompleted(levelNumber);
  

            Invoke("LoadSuccessScreen", levelLoadDelay);
            
        }


    }
    void LoadSuccessScreen()
    {
        Player player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        if (player != null)
        {
            player.LoadSuccess();

        }
    }
}
