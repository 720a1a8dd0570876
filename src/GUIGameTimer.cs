/*
 * Each frame, reads the tagged Player's session time and shows it as minutes:seconds. At 30
 * seconds or less it turns on a color tween, and at 10 seconds or less it speeds that tween up.
 */
using UnityEngine;

public class GUIGameTimer : MonoBehaviour {
	
	UILabel label;
	TweenColor tween;

	void Start () {
		label = GetComponent<UILabel>();
		tween = GetComponent<TweenColor>();
	}
	
	void Update () {
		GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
		Player player = (playerObject != null) ? playerObject.GetComponent<Player>() : null;
		if (player != null) {
			float timer = player.GetSessionTime();

			// The else branch runs once the tween is already on (or time is above 30); for
			// example, 8.4 seconds left sets the duration to 0.1.
			if (!tween.enabled && timer <= 30f)
				tween.enabled = true;
			else {
				if (timer <= 10f && tween.duration != 0.1f)
					tween.duration = 0.1f;
			}

			// Example: 75.9 seconds gives minutes 1 and seconds "15", shown as "1:15"; any
			// negative time shows "0:00".
			int minutes = Mathf.FloorToInt(timer / 60F);
			int intTimer = (int)timer;
			string seconds = (intTimer % 60).ToString();
			if (seconds.Length == 1)
				seconds = "0" + seconds;
			
			if (timer >= 0f) {
				label.text = minutes + ":" + seconds;
			} else {
				label.text = "0:00";
			}
		}
	}

	string Condense(string str) {
		int i = str.Length;
		if (i >= 2)
			return str.Substring(i - 2);
		else
			return "0" + str; 
	}
}
