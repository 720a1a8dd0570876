/*
 * Level result screen. Start reads the finished session from the Parse singleton, adds the
 * bonuses, writes the total back into SessionScore, and fills the labels. The buttons then submit
 * a player name (the Facebook name or a filtered custom one), share, log in, retry or advance,
 * each delegating to the singleton. RefreshButtons swaps the login button for the logged-in sprite
 * whenever a Facebook name is set.
 */
using UnityEngine;
using Parse;

public class GUIMission : MonoBehaviour
{
	//	User Interface
	public ParseInitializerSingleton	ParseComponent;

	public UIInput 						SessionPlayerNameInput;
	public UIButton						SubmitLoginButton;
	public GameObject					SubmitLoggedInSprite;
	public UIButton						RetryButton;
	public UIButton						RefreshFacebookButton;
	public UIButton						ShareButton;

	public UILabel						EnemiesKilled;
	public UILabel						HealthBonus;
	public UILabel						TimeBonus;
	public UILabel						FinalScore;
	public UILabel						CleanSweepBonus;
	public UILabel						EnemiesRemaining;
	public UILabel						PreviousLevelScore;

	public TweenScale					ProfanityMessage;

	void Start () 
	{
		ParseComponent = ParseInitializerSingleton.GetParseInitializerSingleton();
		
		if (PreviousLevelScore != null)
			PreviousLevelScore.text = ParseComponent.AllPreviousSessionScores.ToString();

		//Enemies Killed
		if (EnemiesKilled != null)
			EnemiesKilled.text = ParseComponent.SessionScore.ToString();
		
		//Health Bonus
		int healthBonus = Mathf.CeilToInt(ParseComponent.RemainingHealth * 10f);
		// The health bonus is remaining health times 10, rounded up; for example, 7.2 gives 72.
		if (HealthBonus != null)
			HealthBonus.text = healthBonus.ToString();

		//Time Bonus
		int timeBonus = Mathf.CeilToInt(ParseComponent.RemainingTime * 5f);
		// The time bonus is remaining time times 5, rounded up; for example, 29.1 gives 146.
		if (TimeBonus != null)
			TimeBonus.text = timeBonus.ToString();

		//Clean Sweep Bonus
		int cleanSweepBonus = 0;
		// Only zero remaining enemies earns the flat 500; otherwise the label shows 0.
		if (ParseComponent.RemainingEnemyCount == 0) {
			cleanSweepBonus = 500;
			if (CleanSweepBonus != null)
				CleanSweepBonus.text = cleanSweepBonus.ToString();
		} else if (CleanSweepBonus != null)
			CleanSweepBonus.text = cleanSweepBonus.ToString();

		//Final Score
		int score = ParseComponent.SessionScore + healthBonus + timeBonus +
			cleanSweepBonus;
		// Example: 40 kills + 72 + 146 + 500 stores 758; a negative sum would be stored as 0.
		ParseComponent.SessionScore = (score > 0) ? score : 0;

		// The label adds the previous levels' total for display only; SessionScore keeps just this
		// level.
		if (FinalScore != null)
			FinalScore.text = (ParseComponent.AllPreviousSessionScores +
							   ParseComponent.SessionScore).ToString();

		RefreshButtons();
	}
	
	
	//Session:
	void RefreshButtons()
	{
		if (ParseComponent.FacebookPlayerName != null)
		{
			if (SubmitLoginButton != null)
				SubmitLoginButton.gameObject.SetActive (false);
			
			if (SubmitLoggedInSprite != null)
				SubmitLoggedInSprite.gameObject.SetActive (true);

			if (SessionPlayerNameInput != null)
				SessionPlayerNameInput.value = ParseComponent.FacebookPlayerName;
		}
		else
		{
			if (SubmitLoginButton != null)
				SubmitLoginButton.gameObject.SetActive (true);
			
			if (SubmitLoggedInSprite != null)
				SubmitLoggedInSprite.gameObject.SetActive (false);
		}
	}
	
	public void OnSubmit()
	{
		if (ParseComponent.FacebookPlayerName != null)
		{
			// An empty or missing input falls to the else branch, which submits the Facebook name
			// instead.
			if((SessionPlayerNameInput != null) && (SessionPlayerNameInput.value != string.Empty))
			{
				// A rejected name is not sent; instead, the warning tween replays from its start.
				if (!ContainsProfanity (SessionPlayerNameInput.value))
				{
					Debug.Log (" Session Player Name was entered " + SessionPlayerNameInput.value);
					ParseComponent.OnSessionPlayerName (SessionPlayerNameInput.value);
				}
				else
				{
					ProfanityMessage.ResetToBeginning();
					ProfanityMessage.enabled = true;
				}
			}
			else
			{
				if (SessionPlayerNameInput != null)
					SessionPlayerNameInput.value = ParseComponent.FacebookPlayerName;
				Debug.Log (" No Session Player Name was entered ");
				ParseComponent.OnSessionPlayerName(ParseComponent.FacebookPlayerName);
			}
		}
		else
		{
			// Without a Facebook name, Submit acts as a login, and RefreshButtons runs as the
			// callback.
			LoginFacebook();
		}
	}
	
	public void OnShare ()
	{	
		// RefreshButtonsAndPost is the callback, so the buttons reflect the login before the wall
		// post is made.
		ParseComponent.ReloginFacebook (RefreshButtonsAndPost);
	}

	public void RefreshButtonsAndPost ()
	{
		RefreshButtons ();
		ParseComponent.PostOnYourWall();
	}
	
	public void LoginFacebook()
	{
		ParseComponent.ReloginFacebook(RefreshButtons);
	}

	public void OnRetryLevel()
	{
		ParseComponent.OnRetryLevel();
	}
	
	public void OnNextLevel()
	{
		ParseComponent.OnNextLevel();
	}

	/// <summary>
	/// Case-insensitive substring match that stops at the first hit, so a name containing a listed
	/// fragment anywhere is rejected; for example, "Glass" matches "ass".
	/// </summary>
	bool ContainsProfanity(string text)
	{
		string[] profanity = new string[] {"fuck", "shit", "piss", "cunt", "ass", "bitch", "homo", "fag", "gay", "queer" ,"retard", "turd",
		                                   "dick", "tits", "breast", "cum", "jizz", "milf", "suck", "schlong", "masturbate", "turd", "boob", "pussy", "cock",
											"damn"};
		bool check = false;
		
		foreach (string s in profanity)
		{
			if (text.ToLower().Contains (s.ToLower()))
			{
				check = true;
				break;
			}
		}
		
		return check;
	}
}
