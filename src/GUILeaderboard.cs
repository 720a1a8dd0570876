/*
 * Builds a scrolling leaderboard from the singleton's score records. Start launches a coroutine
 * that waits for the records to exist, removes the spinner, then instantiates one row per record
 * in order. The row whose ObjectId matches the session's own score is marked, and the view scrolls
 * toward it. Rows stack 48 units apart under ItemParent, and the size of Items gives each new row
 * its rank.
 */
using UnityEngine;
using Parse;
using System.Collections;
using System.Collections.Generic;

public class GUILeaderboard : MonoBehaviour {

	public ParseInitializerSingleton	ParseComponent;
	public UIScrollView					ScrollView;
	public GUILeaderboardItem			Item;
	public GameObject					ItemParent;
	public UILabel						RankingText;
	public UILabel						Ranking;
	public UILabel						Score;
	public UILabel						LevelName;
	public UISprite						spinner;
	
	List<GUILeaderboardItem>			Items = new List<GUILeaderboardItem>();

	void Start () 
	{		
		ParseComponent = ParseInitializerSingleton.GetParseInitializerSingleton();
		if (ParseComponent)
		{
			StartCoroutine (ActivateLeaderboard ());
		}
	}
	
	IEnumerator ActivateLeaderboard ()
	{
		// Polls once per frame end; if the records never arrive, it keeps waiting until
		// OnPlayAgain stops it or the object is destroyed.
		while (ParseComponent.SessionGameScoreObjects == null)
		{
			yield return new WaitForEndOfFrame();
		}

		if (spinner != null)
		{
			Destroy (spinner);
		}
		
		if (LevelName != null)
		{
			LevelName.text = ParseInitializerSingleton.GetLevelDisplayName
				(ParseComponent.LevelName);
		}

		// The record total is gathered by enumeration and passed to AddItem, where it chooses the
		// scroll offset for the current player's row.
		int count = 0;
		foreach (ParseObject po in ParseComponent.SessionGameScoreObjects)
		{
			count++;
		}

		bool currentAvailable = false;

		foreach (ParseObject po in ParseComponent.SessionGameScoreObjects)
		{
			string username = po.Get<string>("username");
			int score = po.Get<int>("score");
			
			if((ParseComponent.SessionGameScore != null) && (po.ObjectId == ParseComponent.SessionGameScore.ObjectId))
			{
				AddItem(username, score, true, count);
				currentAvailable = true;
			}
			else
			{
				AddItem (username, score, false, count);
			}
			
		}
		// With no matching row, the view shifts by the same 96 units used for a top-ranked player.
		if (!currentAvailable)
		{
			ScrollView.MoveRelative (new Vector3 (0.0f, 96.0f, 0.0f));
		}
	}
	
	/// <summary>
	/// Rank is the 1-based position, Items.Count + 1. Scroll examples with 20 rows: current at rank
	/// 10 moves 48*9 = 432; rank 19 or 20 moves 48*17 = 816; rank 1 or 2, or fewer than 6 rows
	/// total, moves 96.
	/// </summary>
	public void AddItem(string playername, int score, bool current, int totalCount)
	{
		GUILeaderboardItem item = Instantiate(Item, Vector3.zero, Quaternion.identity) as GUILeaderboardItem;
		item.transform.parent = ItemParent.transform;
		item.Name.text = playername;
		item.Score.text = score.ToString();
		int index = Items.Count + 1;
		// A current row past rank 100 shows "--", and its rank is kept out of Ranking and
		// RankingText.
		if(current && index > 100)
			item.Rank.text = "--";
		else
			item.Rank.text = index.ToString();
		if(current)
		{
			item.Current.gameObject.SetActive(true);
			
			if (index < 3 || totalCount < 6)
			{
				ScrollView.MoveRelative (new Vector3 (0.0f, 96.0f, 0.0f));
			}
			else if (index > (totalCount - 2))
			{
				ScrollView.MoveRelative (new Vector3 (0.0f, 48.0f * (totalCount - 3), 0.0f));
			}
			else
			{
				ScrollView.MoveRelative (new Vector3 (0.0f, 48.0f * Items.Count, 0.0f));
			}
			
			if(RankingText != null && index < 101)
				RankingText.gameObject.SetActive (true);
			if(Ranking != null && index < 101)
				Ranking.text = Ranking.text + index.ToString();
			if(Score != null)
				Score.text = Score.text + score.ToString();
		}
		else
		{
			item.Current.gameObject.SetActive(false);
		}
		// Items.Count is read before the Add below, so row n sits at y = -48*(n-1).
		item.transform.localPosition = new Vector3(0, -48 * Items.Count, 0);
		item.transform.localRotation = Quaternion.identity;
		item.transform.localScale = Vector3.one;
		Items.Add(item);
	}
	
	public void PostOnYourWall ()
	{
		ParseComponent.ReloginFacebook(ParseComponent.PostOnYourWall);
	}
	
	public void OnPlayAgain ()
	{
		// Stops ActivateLeaderboard in case it is still waiting for the score records.
		StopAllCoroutines();
		ParseComponent.OnPlayAgain();
	}
}
