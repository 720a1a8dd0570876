/*
 * Shows a label reading "N THREATS REMAINING". N starts as the number of objects tagged Enemy when
 * Start runs and drops by one for each reported death.
 */
using UnityEngine;

public class GUIEnemyCount : MonoBehaviour {

	UILabel label;
	int totalEnemies;
	int enemyCount;

	// Use this for initialization
	void Start () {
		label = GetComponent<UILabel>();

		enemyCount = totalEnemies = GameObject.FindGameObjectsWithTag("Enemy").Length;
		label.text = enemyCount + " THREATS REMAINING";
	}

	public void SubtractEnemy (string name)
	{
		// Deaths named "DDOSBubble(Clone)", and every death in the Chinchilla level, leave the
		// count unchanged.
		if (name != "DDOSBubble(Clone)" && Application.loadedLevelName != "Chinchilla") {
			enemyCount -= 1;
			label.text = enemyCount + " THREATS REMAINING";
		}
	}
}
