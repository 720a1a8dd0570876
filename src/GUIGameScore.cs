/*
 * Writes whatever score is passed to UpdateGameScore into the UILabel on the same object.
 */
using UnityEngine;

public class GUIGameScore : MonoBehaviour {

	UILabel label;

	// Use this for initialization
	void Start () {
		label = GetComponent<UILabel>();
	}
	
	public void UpdateGameScore(int score) {
		label.text = score.ToString();
	}
}
