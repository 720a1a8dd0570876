/*
 * Runs the game's scoring, results, leaderboard and analytics flows against a scripted engine and
 * an in-memory Parse store. Each test builds its scenes by registering builders in Engine.Scenes,
 * then drives them with Step or StepUntil. The ParseInitializerSingleton made by Services carries
 * the level outcome (remaining health, time, enemies, level name) and the running scores. The
 * GUIMission or GUILeaderboard that reads those values is captured in the mission and board fields
 * when its scene loads.
 */
using System.Collections.Generic;
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

public class ServicesTests : Scene
{
	/// <summary>
	/// Sets a fixed Facebook account and adds the services component to a new object, then steps
	/// once so its start code runs. When signedIn is set, it logs in and waits until both the Parse
	/// user and the Facebook player name have arrived, since these complete off the main thread.
	/// </summary>
	static ParseInitializerSingleton Services(bool signedIn)
	{
		Engine.FacebookAccount = new Engine.FacebookUser { Id = "1001", Name = "Robin", Token = "token" };
		ParseInitializerSingleton services = Make("Parse").AddComponent<ParseInitializerSingleton>();
		Step();
		if (signedIn)
		{
			services.ReloginFacebook();
			StepUntil(() => ParseUser.CurrentUser != null && services.FacebookPlayerName != null);
		}
		return services;
	}

	/// <summary>
	/// Assigned only when a scene built by Results or Leaderboard loads, so it stays null until
	/// such a scene has been stepped in.
	/// </summary>
	GUIMission mission;
	GUILeaderboard board;

	void Results() { mission = Scenes.Results(); }

	void Leaderboard() { board = Scenes.Leaderboard(); }

	/// <summary>
	/// Stores one SessionGameScore per value with username "P" plus the score, which is how
	/// leaderboard rows such as "P900" arise. The saves are not awaited, so later steps or queries
	/// must allow for them.
	/// </summary>
	static void Scores(params int[] scores)
	{
		foreach (int score in scores)
		{
			ParseObject stored = new ParseObject("SessionGameScore");
			stored["username"] = "P" + score;
			stored["score"] = score;
			stored.SaveAsync();
		}
	}

	/// <summary>
	/// Registers a level with a floor, HUD, player at x and one static "Virus" foe with maxHealth
	/// 40, loads it and steps two frames. The 40 is what RemainingEnemyHealth reports when that foe
	/// is left untouched.
	/// </summary>
	static void Level(string name, float x = 0)
	{
		Engine.Scenes[name] = () =>
		{
			Floor();
			Hud();
			PlayerAt(x);
			Foe<Enemy, BasicAI>("Virus", new Vector3(10, 0.5f, 10), ai => ai.isStatic = true).maxHealth = 40;
		};
		Application.LoadLevel(name);
		Step(2);
	}

	[Fact]
	public void DeathOrTimeOutReportsTheFailureAndLoadsTheFailureScene()
	{
		ParseInitializerSingleton services = Services(false);
		Scores(700);
		Engine.Scenes["Failure"] = Results;
		Level("Waterfall");
		// 150 damage kills the player, so the outcome holds zero health and time with the one foe
		// still at 40.
		GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().TakeDamage(150);
		Step();
		Assert.Equal("Failure", Application.loadedLevelName);
		Assert.Equal(0, services.RemainingHealth);
		Assert.Equal(0, services.RemainingTime);
		Assert.Equal(1, services.RemainingEnemyCount);
		Assert.Equal(40, services.RemainingEnemyHealth);
		Assert.Equal("Waterfall", services.LevelName);
		StepUntil(() => services.IntermediateSessionGameScoreObjects != null);
		// Exactly one stored score comes back, the 700 saved above.
		Assert.Single(services.IntermediateSessionGameScoreObjects);

		Level("Helix");
		// With a frame time of 1, the level is still running after 297 steps and has failed after
		// 301.
		Engine.FrameTime = 1;
		Step(297);
		Assert.Equal("Helix", Application.loadedLevelName);
		Step(4);
		Assert.Equal("Failure", Application.loadedLevelName);
		Assert.Equal(100 / 3f, services.RemainingHealth);
	}

	[Fact]
	public void BossBarFollowsHealthAndTheBossDeathReportsTheFinalSuccess()
	{
		ParseInitializerSingleton services = Services(false);
		Level("Chinchilla");
		ProgressHandler progress = Make("Progress").AddComponent<ProgressHandler>();
		progress.highestLevelCompleted = 4;
		GameObject curtain = Make("Curtain");
		curtain.AddComponent<TweenScale>().enabled = false;
		BruteForceEnemy boss = Foe<BruteForceEnemy, BruteForceAI>("BruteForce", new Vector3(0, 0.5f, 20), ai => ai.waypoints = new Transform[0]);
		boss.bossBar = Make("BossBar").AddComponent<UIProgressBar>();
		boss.lowHealthTween = boss.bossBar.gameObject.AddComponent<TweenColor>();
		boss.lowHealthTween.enabled = false;
		boss.tween = curtain.AddComponent<UIPlayTween>();
		Step();
		// 70 damage leaves the bar at 0.3; another 10 turns on the low-health tween, and the last
		// 20 kills the boss.
		boss.TakeDamage(70, Vector3.zero);
		Assert.Equal(0.3f, boss.bossBar.value, 4);
		Assert.False(boss.lowHealthTween.enabled);
		boss.TakeDamage(10, Vector3.zero);
		Assert.True(boss.lowHealthTween.enabled);
		boss.TakeDamage(20, Vector3.zero);
		Assert.True(curtain.GetComponent<TweenScale>().enabled);
		// The boss death resets the progress value of 4 to 0, and the final-success scene loads
		// between 170 and 185 frames later.
		Assert.Equal(0, progress.highestLevelCompleted);
		Step(170);
		Assert.Equal("Chinchilla", Application.loadedLevelName);
		Step(15);
		Assert.Equal("SuccessFinal", Application.loadedLevelName);
		Assert.Equal("Chinchilla", services.LevelName);
	}

	[Fact]
	public void ExitPadPlaysOnceSavesProgressAndReportsSuccessAfterTheDelay()
	{
		ParseInitializerSingleton services = Services(false);
		Level("DarkLord", 20);
		ProgressHandler progress = Make("Progress").AddComponent<ProgressHandler>();
		GameObject pad = Make("Exit", new Vector3(0, 0.5f, 0));
		Box(pad, new Vector3(2, 1, 2), true);
		TriggerCompleteLevel exit = pad.AddComponent<TriggerCompleteLevel>();
		exit.levelNumber = 3;
		exit.tween = pad.AddComponent<UIPlayTween>();
		pad.AddComponent<TweenScale>().enabled = false;
		Step();
		// The player starts at x = 20, off the 2×1×2 trigger at the origin, and is moved onto it
		// here.
		GameObject.FindGameObjectWithTag("Player").transform.position = new Vector3(0, 1, 0);
		Step(3);
		Assert.Equal(3, progress.highestLevelCompleted);
		Assert.True(pad.GetComponent<TweenScale>().enabled);
		// Clearing progress and stepping past the delay shows that the pad does not save again.
		progress.highestLevelCompleted = 0;
		Step(170);
		Assert.Equal(0, progress.highestLevelCompleted);
		Assert.Equal("DarkLord", Application.loadedLevelName);
		Step(15);
		Assert.Equal("Success", Application.loadedLevelName);
		Assert.Equal(100, services.RemainingHealth);
		Assert.InRange(services.RemainingTime, 296, 297);
		Assert.Equal("DarkLord", services.LevelName);
	}

	/// <summary>
	/// Builds both result scenes and both leaderboard scenes, seeds the session totals and reports
	/// a success with fixed arguments. As the assertions below show, these arguments give bonuses
	/// of 500 + 501 + 500 = 1501. So with previous = 0, a score of s ends at a final of s + 1501.
	/// The wait covers the final score label and the stored scores, which arrive asynchronously.
	/// </summary>
	ParseInitializerSingleton Succeeded(bool signedIn, int previous, int score, params int[] stored)
	{
		ParseInitializerSingleton services = Services(signedIn);
		Scores(stored);
		Engine.Scenes["Success"] = Engine.Scenes["Failure"] = Results;
		Engine.Scenes["Leaderboard"] = Engine.Scenes["HighScores"] = Leaderboard;
		services.AllPreviousSessionScores = previous;
		services.SessionScore = score;
		services.OnSuccess(50, 100.1f, 0, 0, "Aardvark");
		Step();
		StepUntil(() => mission.FinalScore.text != string.Empty && services.IntermediateSessionGameScoreObjects != null);
		return services;
	}

	/// <summary>
	/// Blocks on the query, so it counts only saves that have already completed.
	/// </summary>
	static int Saved() { return ParseObject.GetQuery("SessionGameScore").FindAsync().Result.Count(); }

	[Fact]
	public void ResultsScreenAddsTheBonusesSharesAndSubmitsTheNamedScore()
	{
		ParseInitializerSingleton services = Succeeded(true, 1000, 300);
		// 300 + 500 + 501 + 500 + 1000 = 2801 is the final. The session score becomes 2801 − 1000
		// = 1801, with the previous level's score taken out.
		Assert.Equal(new[] { "300", "500", "501", "500", "1000", "2801" }, new[] { mission.EnemiesKilled, mission.HealthBonus, mission.TimeBonus, mission.CleanSweepBonus, mission.PreviousLevelScore, mission.FinalScore }.Select(l => l.text));
		Assert.Equal(1801, services.SessionScore);
		Assert.False(mission.SubmitLoginButton.gameObject.activeSelf);
		Assert.True(mission.SubmitLoggedInSprite.activeSelf);
		mission.OnShare();
		Assert.Contains("Level 1", Engine.FacebookFeeds.Single());
		mission.SessionPlayerNameInput.value = "Ace";
		mission.OnSubmit();
		Step();
		Assert.Equal("Leaderboard", Application.loadedLevelName);
		ParseObject saved = services.SessionGameScore;
		Assert.Equal("Ace", saved.Get<string>("username"));
		Assert.Equal(2801, saved.Get<int>("score"));
		Assert.Same(ParseUser.CurrentUser, saved["user"]);
		// The saved score is readable by everyone but writable only through its ACL owner.
		Assert.True(saved.ObjectId != null && saved.ACL.PublicReadAccess && !saved.ACL.PublicWriteAccess);
		Assert.Equal(new[] { 2801 }, Engine.FacebookScores);
	}

	[Fact]
	public void FailureScreenGivesNoCleanSweepAndASignedOutSubmitLogsInFirst()
	{
		ParseInitializerSingleton services = Services(false);
		Engine.Scenes["Failure"] = Results;
		services.SessionScore = 300;
		// A failure with 30 health and a 300 session score shows a health bonus of 100, no time or
		// clean-sweep bonus, and a final of 400.
		services.OnFailure(30, 120, 2, 50, "Helix");
		Step(2);
		Assert.Equal(new[] { "100", "0", "0", "400" }, new[] { mission.HealthBonus, mission.TimeBonus, mission.CleanSweepBonus, mission.FinalScore }.Select(l => l.text));
		Assert.True(mission.SubmitLoginButton.gameObject.activeSelf);
		Assert.False(mission.SubmitLoggedInSprite.activeSelf);
		// Submitting while signed out logs in and fills the name field, but saves nothing and
		// stays on the results scene.
		mission.OnSubmit();
		StepUntil(() => mission.SubmitLoggedInSprite.activeSelf);
		Assert.False(mission.SubmitLoginButton.gameObject.activeSelf);
		Assert.Equal("Robin", mission.SessionPlayerNameInput.value);
		Assert.Equal("1001", ParseUser.CurrentUser["facebookId"]);
		Assert.Equal(0, Saved());
		Assert.Equal("Failure", Application.loadedLevelName);
	}

	[Fact]
	public void NameWithAListedWordShowsTheWarningAndAnEmptyNameTakesTheFacebookName()
	{
		ParseInitializerSingleton services = Succeeded(true, 0, 100);
		// Setting the factor to 1 lets the check below see that the warning tween was restarted.
		mission.ProfanityMessage.tweenFactor = 1;
		mission.SessionPlayerNameInput.value = "BigTurd";
		mission.OnSubmit();
		Step();
		Assert.True(mission.ProfanityMessage.enabled);
		Assert.InRange(mission.ProfanityMessage.tweenFactor, 0.01f, 0.1f);
		Assert.Equal(0, Saved());
		Assert.Equal("Success", Application.loadedLevelName);

		// An empty name is replaced with the Facebook name and saved. The count of 1 is read
		// without stepping.
		mission.SessionPlayerNameInput.value = string.Empty;
		mission.OnSubmit();
		Assert.Equal("Robin", mission.SessionPlayerNameInput.value);
		Assert.Equal("Robin", services.SessionGameScore.Get<string>("username"));
		Assert.Equal(1, Saved());
	}

	[Fact]
	public void LeaderboardListsTheScoresWithTheNewOneInPlaceAndMarksItsRow()
	{
		// A score of −1001 plus the 1501 bonus ends at 500, tying the stored 500.
		ParseInitializerSingleton services = Succeeded(true, 0, -1001, 900, 500, 400);
		mission.SessionPlayerNameInput.value = "Ace";
		mission.OnSubmit();
		Step();
		StepUntil(() => board.spinner == null);
		GUILeaderboardItem[] rows = board.ItemParent.GetComponentsInChildren<GUILeaderboardItem>();
		// The new 500 ranks above the stored 500, and rows sit 48 units apart.
		Assert.Equal(new[] { "1 P900 900", "2 Ace 500", "3 P500 500", "4 P400 400" }, rows.Select(r => r.Rank.text + " " + r.Name.text + " " + r.Score.text));
		Assert.Equal(new[] { 0f, -48f, -96f, -144f }, rows.Select(r => r.transform.localPosition.y));
		Assert.Equal(new[] { false, true, false, false }, rows.Select(r => r.Current.gameObject.activeSelf));
		Assert.Equal("2", board.Ranking.text);
		Assert.Equal("500", board.Score.text);
		Assert.True(board.RankingText.gameObject.activeSelf);
		Assert.Equal("Level 1", board.LevelName.text);
		Assert.Equal(96, board.ScrollView.transform.localPosition.y);

		board.PostOnYourWall();
		Assert.Contains("500", Engine.FacebookFeeds.Single());
		Engine.Scenes["HomeScreen"] = () => { };
		board.OnPlayAgain();
		Step();
		Assert.Equal("HomeScreen", Application.loadedLevelName);
		// Playing again clears both the session and the banked totals.
		Assert.Equal(0, services.SessionScore + services.AllPreviousSessionScores);
	}

	[Theory]
	[InlineData(10, 5, 48 * 5, "650")]
	[InlineData(101, 100, 48 * 98, "10")]
	public void CurrentRowScrollsIntoViewByItsPlaceAndPast100RanksAsDashes(int count, int current, float scroll, string summary)
	{
		// mine is the new final score, and that value is dropped from the stored scores. For count
		// 10 and current 5: mine = 50, and 60 to 100 rank above it, so its row is index 5 with
		// rank 6. The scroll is 48 × 5 = 240, and the summary is "6" + "50". For count 101 and
		// current 100, 100 scores rank above 10. That row shows "--", the ranking text is empty,
		// and the scroll stops at 48 × 98.
		int mine = (count - current) * 10;
		Succeeded(true, 0, mine - 1501, Enumerable.Range(1, count).Select(i => i * 10).Where(s => s != mine).ToArray());
		mission.SessionPlayerNameInput.value = "Ace";
		mission.OnSubmit();
		Step();
		StepUntil(() => board.spinner == null);
		Assert.Equal(scroll, board.ScrollView.transform.localPosition.y);
		Assert.Equal(summary, board.Ranking.text + board.Score.text);
		Assert.Equal(current < 100 ? (current + 1).ToString() : "--", board.ItemParent.GetComponentsInChildren<GUILeaderboardItem>()[current].Rank.text);
	}

	[Fact]
	public void RetryReloadsTheLevelAndNextBanksOnlyASuccessfulScore()
	{
		ParseInitializerSingleton services = Succeeded(true, 1000, 300);
		Engine.Scenes["juniperHub"] = Engine.Scenes["Chinchilla"] = () => { };
		// After a success, moving on banks the final into AllPreviousSessionScores, records the
		// session score under the level name and clears the session score.
		mission.OnNextLevel();
		Step();
		Assert.Equal("juniperHub", Application.loadedLevelName);
		Assert.Equal(2801, services.AllPreviousSessionScores);
		Assert.Equal(1801, services.LevelScores["Aardvark"]);
		Assert.Equal(0, services.SessionScore);

		services.SessionScore = 50;
		// After a failure, moving on banks nothing and records 0 for the level.
		services.OnFailure(30, 0, 1, 10, "Chinchilla");
		Step(2);
		mission.OnNextLevel();
		Assert.Equal(2801, services.AllPreviousSessionScores);
		Assert.Equal(0, services.LevelScores["Chinchilla"]);
		services.OnSuccess(30, 10, 0, 0, "Chinchilla");
		Step(2);
		mission.OnShare();
		Assert.Contains("final", Engine.FacebookFeeds.Single());
		mission.OnRetryLevel();
		Step();
		Assert.Equal("Chinchilla", Application.loadedLevelName);
		// Retrying reloads the level named in the outcome and clears LevelName.
		Assert.Equal(string.Empty, services.LevelName);
	}

	[Fact]
	public void HomePageSignsInInvitesAndOpensTheHighScores()
	{
		ParseInitializerSingleton services = Services(false);
		GUIHomePage home = null;
		Engine.Scenes["HomeScreen"] = () => { home = Make("Home").AddComponent<GUIHomePage>(); home.InviteFriendsButton = Make("Invite").AddComponent<UIButton>(); };
		Engine.Scenes["HighScores"] = Leaderboard;
		Application.LoadLevel("HomeScreen");
		Step(2);
		// The invite button stays hidden while signed out and shows once the home scene reloads
		// after sign-in.
		Assert.False(home.InviteFriendsButton.gameObject.activeSelf);
		home.ReloginFacebook();
		StepUntil(() => ParseUser.CurrentUser != null && services.FacebookPlayerName == "Robin");
		home.OnInviteFriends();
		Assert.Single(Engine.FacebookRequests);
		Application.LoadLevel("HomeScreen");
		Step(2);
		Assert.True(home.InviteFriendsButton.gameObject.activeSelf);

		Scores(5, 7);
		home.LoadLeaderboardFromHomePage();
		Step();
		Assert.Equal("HighScores", Application.loadedLevelName);
		StepUntil(() => board.spinner == null);
		Assert.Equal("7", board.ItemParent.GetComponentsInChildren<GUILeaderboardItem>()[0].Score.text);
		Assert.Equal(96, board.ScrollView.transform.localPosition.y);
		board.PostOnYourWall();
		Assert.EndsWith("Example Labs", Engine.FacebookFeeds.Single());
	}

	[Fact]
	public void OneAnalyticsListenerIsKeptAcrossScenesAndLogsTheStart()
	{
		GameObject first = Make("Analytics"), second = null;
		first.AddComponent<FlurryAnalyticsListener>();
		Step();
		Assert.Equal(new[] { "App Started" }, Engine.FlurryEvents);
		Engine.Scenes["Start"] = () => second = Make("Analytics").AddComponent<FlurryAnalyticsListener>().gameObject;
		Application.LoadLevel("Start");
		Step(3);
		// Destroyed Unity objects compare false, so the second listener was destroyed while the
		// first one lived through the scene load.
		Assert.True(first);
		Assert.False(second);
	}
}
