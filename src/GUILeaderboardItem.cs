/*
 * Holds the label and sprite references for one leaderboard row; GUILeaderboard.AddItem fills them
 * in.
 */
using UnityEngine;

public class GUILeaderboardItem : MonoBehaviour {
	
	public UILabel Rank;
	public UILabel Name;
	public UILabel Score;
	public UISprite Current;
}
