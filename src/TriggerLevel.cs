/*
 * A Player-tagged collider entering stores levelName as the next transition when a ProgressHandler
 * exists, then always loads the MoviePlayer scene, even without a Player component.
 */
using UnityEngine;

public class TriggerLevel : MonoBehaviour
{
	public string levelName;

    void OnTriggerEnter(Collider other) {
        if(other.tag == "Player")
        {
            Player player = other.gameObject.GetComponent<Player>();
            if (player != null)
            {
                        if(ProgressHandler.instance != null) ProgressHandler.SetNewLevelTransition(levelName);
            }
            Application.LoadLevel("MoviePlayer");
		}
    }

}
