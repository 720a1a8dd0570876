// The start: does the host's part that Unity and the scenes would do. It registers the scenes it
// uses and the gun prefab (Scenes.cs), builds one level as its scene holds it, and plays it with editor input
// on the engine stand-in: shoots the threats, walks onto the exit pad, submits a name on the
// results screen and shows the leaderboard, printing what each step produced.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Parse;
using UnityEngine;

static class Program
{
	static GUIMission mission;
	static GUILeaderboard board;

	/// <summary>The level "Aardvark": floor, player, HUD with the clock, two threats and the exit pad.</summary>
	static void Level()
	{
		Scenes.Floor();
		Scenes.PlayerAt();
		Scenes.Hud();
		GameObject timer = Scenes.Label("Timer").gameObject;
		TweenColor flash = timer.AddComponent<TweenColor>();
		flash.style = UITweener.Style.PingPong;
		flash.enabled = false;
		timer.AddComponent<GUIGameTimer>();
		Scenes.Foe<Enemy, BasicAI>("Worm", new Vector3(-2, 0.5f, 6), ai => ai.isStatic = true, false).maxHealth = 30;
		Scenes.Foe<Enemy, BasicAI>("Trojan", new Vector3(2.5f, 0.5f, 8), ai => ai.isStatic = true, false).maxHealth = 30;
		GameObject pad = Scenes.Make("ExitPad", new Vector3(0, 0.5f, 14));
		Scenes.Box(pad, new Vector3(2, 1, 2), true);
		pad.AddComponent<TweenScale>().enabled = false;
		TriggerCompleteLevel exit = pad.AddComponent<TriggerCompleteLevel>();
		exit.levelNumber = 1;
		exit.tween = pad.AddComponent<UIPlayTween>();
	}

	static string Text(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }

	/// <summary>Steps frames until the condition holds; the Parse stand-in answers on other threads.</summary>
	static void Wait(Func<bool> condition, string what)
	{
		for (int frame = 0; !condition(); frame++)
		{
			if (frame > 1200)
				throw new TimeoutException(what);
			Engine.Step();
			Thread.Sleep(1);
		}
	}

	static int Main()
	{
		Engine.Platform = RuntimePlatform.WindowsEditor;
		Engine.FacebookAccount = new Engine.FacebookUser { Id = "10001", Name = "Robin", Token = "local-token" };
		Engine.Scenes["Aardvark"] = Level;
		Engine.Scenes["Success"] = () => mission = Scenes.Results();
		Engine.Scenes["Leaderboard"] = () => board = Scenes.Leaderboard();
		foreach (var earlier in new[] { new { name = "Kim", score = 2500 }, new { name = "Sam", score = 900 } })
		{
			ParseObject score = new ParseObject("SessionGameScore");
			score["username"] = earlier.name;
			score["score"] = earlier.score;
			score.SaveAsync();
		}

		// The start scene's objects, kept for the whole game.
		Scenes.Make("ProgressHandler").AddComponent<ProgressHandler>();
		ParseInitializerSingleton services = Scenes.Make("ParseInitializer").AddComponent<ParseInitializerSingleton>();
		Scenes.Make("FlurryAnalytics").AddComponent<FlurryAnalyticsListener>();
		Application.LoadLevel("Aardvark");
		Engine.Step(60);
		Player player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
		Console.WriteLine("Scene " + Application.loadedLevelName + ": " + Text("EnemyCount") + ", health " + player.CurHealth + ", clock " + Text("Timer"));

		// Click in the lower right to fire at whichever threat is locked on.
		Engine.MousePosition = new Vector3(800, 200, 0);
		for (int shot = 1; Text("EnemyCount") != "0 THREATS REMAINING" && shot <= 30; shot++)
		{
			Engine.MouseButtons[0] = true;
			Engine.Step();
			Engine.MouseButtons[0] = false;
			Engine.Step(30);
			Console.WriteLine("Shot " + shot + " at " + player.GetComponent<FiringControls>().enemyLocatorText.text + ": score " + Text("GameScore") + ", " + Text("EnemyCount"));
		}
		Console.WriteLine("Messages: " + string.Join(" / ", GameObject.Find("Messages").GetComponent<GUIControlDisplay>().allMessages.Select(m => m.text + " (y " + m.transform.localPosition.y + ")")));

		// Walk forward with W onto the exit pad.
		Engine.MousePosition = new Vector3(200, 200, 0);
		Engine.Keys.Add(KeyCode.W);
		Wait(() => ProgressHandler.instance.highestLevelCompleted == 1, "the exit pad");
		Engine.Keys.Clear();
		Console.WriteLine("On the exit pad at z " + player.transform.position.z.ToString("F1") + ": health " + player.CurHealth + ", clock " + Text("Timer") + ", level 1 completed");
		Wait(() => Application.loadedLevelName == "Success" && mission.FinalScore.text != string.Empty, "the results screen");
		Console.WriteLine("Scene " + Application.loadedLevelName + ": killed " + mission.EnemiesKilled.text + ", health bonus " + mission.HealthBonus.text + ", time bonus " + mission.TimeBonus.text
			+ ", clean sweep " + mission.CleanSweepBonus.text + ", previous " + mission.PreviousLevelScore.text + ", final score " + mission.FinalScore.text);

		// Submit: signed out, the first press signs in with Facebook; the second saves the name.
		mission.OnSubmit();
		Wait(() => mission.SubmitLoggedInSprite.activeSelf, "the Facebook sign-in");
		Console.WriteLine("Signed in as " + services.FacebookPlayerName);
		mission.SessionPlayerNameInput.value = "Ace";
		mission.OnSubmit();
		Wait(() => Application.loadedLevelName == "Leaderboard" && board.spinner == null, "the leaderboard");
		Console.WriteLine("Scene " + Application.loadedLevelName + " (" + board.LevelName.text + "), your rank " + board.Ranking.text + ", score " + board.Score.text + ":");
		foreach (GUILeaderboardItem row in board.ItemParent.GetComponentsInChildren<GUILeaderboardItem>())
			Console.WriteLine("  " + row.Rank.text + ". " + row.Name.text + " " + row.Score.text + (row.Current.gameObject.activeSelf ? "  <- you" : ""));
		Console.WriteLine("Analytics: " + string.Join(", ", Engine.FlurryEvents) + "; Facebook scores posted: " + string.Join(", ", Engine.FacebookScores));
		return Engine.Errors.Count == 0 ? 0 : 1;
	}
}
