/*
 * Tests cover level flow: a session countdown label, scoring and enemy-count messages, and hub
 * doors and screens driven by the highest completed level. They also cover pad-triggered scene
 * loads through a movie player, a teleporter, and the pause menu with idle timeout. Scenes loaded
 * by name are built by lambdas a test stores in Engine.Scenes. The test runs later steps inside
 * those scenes, so a local such as slider can be filled from inside the builder.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelTests : Scene
{
	/// <summary>
	/// done is the highest completed level. With 1, level 1 shows Secure, level 2 is the open next
	/// level and level 3 is Denied.
	/// </summary>
	static ProgressHandler Progress(int done)
	{
		ProgressHandler progress = Make("Progress").AddComponent<ProgressHandler>();
		progress.highestLevelCompleted = done;
		return progress;
	}

	static GameObject Pad(string name, Vector3 position)
	{
		GameObject pad = Make(name, position);
		// Each pad gets a 2-unit Box with its last argument set, the form used for every trigger
		// pad here.
		Box(pad, Vector3.one * 2, true);
		return pad;
	}

	[Fact]
	public void SessionClockCountsDownInMinutesAndSecondsAndFlashesNearTheEnd()
	{
		// Only a tagged Player is set up. The last assertion expects its session time below zero
		// once the label reads 0:00.
		GameObject p = Make("Player");
		p.tag = "Player";
		p.AddComponent<Player>();
		UILabel label = Make("Timer").AddComponent<UILabel>();
		TweenColor tween = label.gameObject.AddComponent<TweenColor>();
		// The tween starts disabled so the test can check that the timer turns it on only near the
		// end.
		tween.enabled = false;
		tween.style = UITweener.Style.PingPong;
		tween.duration = 0.25f;
		tween.to = Color.red;
		label.gameObject.AddComponent<GUIGameTimer>();
		// Time runs 30 times faster, and one step already shows 4:59, so the countdown starts from
		// five minutes.
		Time.timeScale = 30;
		Step();
		Assert.Equal("4:59", label.text);
		Step(468);
		Assert.Equal("1:05", label.text);
		Step(70);
		// The tween is expected to switch on between 538 and 541 steps. It then flashes to red and
		// back, so green reaches 0 at the peak and 1 again half a cycle later.
		Assert.False(tween.enabled);
		Step(3);
		Assert.True(tween.enabled);
		Step(13);
		Assert.Equal(0f, label.color.g, 3);
		Step(15);
		Assert.Equal(1f, label.color.g, 3);
		Step(9);
		// Near the end the timer shortens the flash from 0.25 to 0.1.
		Assert.Equal(0.25f, tween.duration);
		Step();
		Assert.Equal(0.1f, tween.duration);
		Step(2);
		Assert.Equal(0f, label.color.g, 3);
		Step(15);
		Assert.Equal("0:01", label.text);
		// One step at timeScale 120 goes past zero. The label stops at 0:00 while the Player's
		// session time goes negative.
		Time.timeScale = 120;
		Step();
		Assert.Equal("0:00", label.text);
		Assert.True(p.GetComponent<Player>().GetSessionTime() < 0);
	}

	[Fact]
	public void HitsScoreAndKillsCountOffGetControlledDissolveAndGo()
	{
		Floor();
		Hud();
		Make("Parse").AddComponent<ParseInitializerSingleton>();
		PlayerAt();
		Enemy virus = Foe<Enemy, BasicAI>("Virus", new Vector3(-5, 0.5f, 20), ai => ai.isStatic = true);
		// The worm is built with the last Foe argument false, the only difference from virus
		// besides name and place.
		Enemy worm = Foe<Enemy, BasicAI>("Worm", new Vector3(5, 0.5f, 20), ai => ai.isStatic = true, false);
		Enemy bug = Foe<Enemy, BasicAI>("Bug", new Vector3(0, 0.5f, 30));
		Step();
		UILabel count = GameObject.Find("EnemyCount").GetComponent<UILabel>(), score = GameObject.Find("GameScore").GetComponent<UILabel>();
		List<UILabel> messages = GameObject.Find("Messages").GetComponent<GUIControlDisplay>().allMessages;
		Assert.Equal("3 THREATS REMAINING", count.text);
		// DeathWithoutDamage is expected to remove bug without lowering the count or posting a
		// message.
		bug.DeathWithoutDamage();
		Step();
		Assert.False(bug);
		Assert.Equal("3 THREATS REMAINING", count.text);
		Assert.Empty(messages);

		// Score grows by damage dealt: 30 then 70 gives 100, and the first hit must also wake the
		// static AI.
		virus.TakeDamage(30);
		Assert.False(virus.GetComponent<BasicAI>().isStatic);
		Assert.Equal("30", score.text);
		virus.TakeDamage(70);
		Assert.Equal("100", score.text);
		Assert.Equal("2 THREATS REMAINING", count.text);
		Assert.Equal("VIRUS CONTROLLED.", messages[0].text);
		Assert.True(virus.GetComponent<Animator>().GetBool("isDead"));
		Assert.False(virus.GetComponent<BasicAI>().enabled || virus.GetComponent<NavMeshAgent>().enabled);
		// The virus is expected to lose its collider but keep Diffuse until DeathAnimationEnd is
		// called on it below.
		Step(120);
		Assert.Null(virus.collider);
		Assert.Equal("Diffuse", virus.renderer.material.shader.name);

		worm.TakeDamage(100);
		Assert.Equal("1 THREATS REMAINING", count.text);
		Step(20);
		Assert.Equal("WORM CONTROLLED.", messages[1].text);
		// A new message pushes older ones up, so message 0 sits 20 above message 1 at 0.
		Assert.Equal(20f, messages[0].transform.localPosition.y, 3);
		Assert.Equal(0f, messages[1].transform.localPosition.y);
		Assert.Equal("Dissolve", worm.renderer.material.shader.name);
		Assert.True(worm.transform.position.y > 0.6f);

		virus.DeathAnimationEnd(null);
		Step(120);
		Assert.True(worm && virus);
		Assert.Equal("Dissolve", virus.renderer.material.shader.name);
		// _DissolvePower passes near zero mid-dissolve. After 100 more steps both enemies are gone
		// and the count is unchanged.
		Assert.InRange(worm.renderer.material.GetFloat("_DissolvePower"), -0.5f, 0.5f);
		Step(100);
		Assert.False(worm || virus);
		Assert.Equal("1 THREATS REMAINING", count.text);
	}

	[Fact]
	public void HubDoorOpensOnlyToTheNextLevelAndScreensShowProgress()
	{
		Floor();
		Progress(1);
		Player player = PlayerAt();
		// Registers a door sound for Speaker2, which must still have no clip while the player
		// stands at a locked door.
		player.AudioEventHandlerObject.SimpleAudioList.Add(new AudioEventHandler.SimpleAudio(SimpleAudioEventType.DOOR) { AudioList = new List<AudioClip> { Clip("Door") } });
		GameObject[] doors = new GameObject[2];
		for (int level = 2; level <= 3; level++)
		{
			// The level 2 trigger sits at x 10 and level 3 at x -10. With Progress(1) only level 2
			// is next, so standing at x -10 must leave doors[1] at y 1.
			TriggerDoor trigger = Pad("DoorTrigger", new Vector3(level == 2 ? 10 : -10, 1, 0)).AddComponent<TriggerDoor>();
			trigger.levelNumber = level;
			trigger.door = doors[level - 2] = Make("Door", new Vector3(level, 1, 3));
			// An opened door is expected to rise from y 1 to between 3.8 and 4, then sink back to
			// about 1 after the player leaves.
			trigger.openPosition = new Vector3(0, 3, 0);
		}
		MeshRenderer[] screens = new MeshRenderer[3];
		for (int level = 1; level <= 3; level++)
		{
			HubScreen screen = Make("Screen").AddComponent<HubScreen>();
			screen.level = level;
			screen.accessDenied = new Material(Shader.Find("Denied"));
			screen.levelSecure = new Material(Shader.Find("Secure"));
			screens[level - 1] = screen.GetComponent<MeshRenderer>();
		}
		Step();
		// Completed levels show Secure, the next level keeps its default Diffuse and later levels
		// show Denied.
		Assert.Equal("Secure", screens[0].material.name);
		Assert.Equal("Diffuse", screens[1].material.name);
		Assert.Equal("Denied", screens[2].material.name);

		player.transform.position = new Vector3(-10, 1, 0);
		Step(60);
		Assert.Equal(1f, doors[1].transform.position.y);
		Assert.Null(player.AudioEventHandlerObject.Speaker2.clip);
		player.transform.position = new Vector3(10, 1, 0);
		Step(2);
		Assert.True(player.AudioEventHandlerObject.Speaker2.isPlaying);
		Step(120);
		Assert.InRange(doors[0].transform.position.y, 3.8f, 4f);
		Assert.False(player.AudioEventHandlerObject.Speaker2.isPlaying);
		// Leaving the pad should close the door, playing the door sound again.
		player.transform.position = new Vector3(0, 1, 0);
		Step(2);
		Assert.True(player.AudioEventHandlerObject.Speaker2.isPlaying);
		Step(240);
		Assert.InRange(doors[0].transform.position.y, 1f, 1.02f);
	}

	[Fact]
	public void PadRecordsTheLevelThenMoviesPlayAndLoadersLoad()
	{
		PlayMovieRandom intro = Make("Intro").AddComponent<PlayMovieRandom>();
		// The Engine records each movie as its path followed by the play mode in brackets; the
		// test expects b.mp4 as Hidden.
		intro.movePaths = new List<string> { "a.mp4", "b.mp4", "c.mp4" };
		LevelLoad load = intro.gameObject.AddComponent<LevelLoad>();
		load.nextScene = "juniperHub";
		// slider is filled inside the MoviePlayer builder so the test can watch the asynchronous
		// load.
		UISlider slider = null;
		Engine.Scenes["juniperHub"] = () =>
		{
			Floor();
			Progress(1);
			PlayerAt();
			GameObject pad = Pad("LevelPad", new Vector3(0, 1, 20));
			pad.AddComponent<TriggerLevel>().levelName = "Waterfall";
			Make("Label", Vector3.up, pad).AddComponent<TriggerText>();
		};
		Engine.Scenes["MoviePlayer"] = () =>
		{
			GameObject movie = Make("Movie");
			PlayMovie play = movie.AddComponent<PlayMovie>();
			// Empty path and nextScene are expected to be filled in elsewhere: a loading movie is
			// played and Waterfall is read from ProgressHandler.nextSceneName.
			play.path = string.Empty;
			play.canCancel = true;
			LevelLoad next = movie.AddComponent<LevelLoad>();
			next.nextScene = string.Empty;
			next.loadType = LevelLoad.LoadType.Asynchronous;
			next.slider = slider = Make("Slider").AddComponent<UISlider>();
			slider.enabled = false;
		};
		// After 25 steps the movie plays and no scene has loaded. Ten more load the hub, and one
		// more sets the label to the pad's level name.
		Step(25);
		Assert.Equal(new[] { "b.mp4 (Hidden)" }, Engine.Movies);
		Assert.Equal(string.Empty, Application.loadedLevelName);
		Step(10);
		Assert.Equal("juniperHub", Application.loadedLevelName);
		Step();
		Assert.Equal("Waterfall", GameObject.Find("Label").GetComponent<TextMesh>().text);

		// Standing on the pad stores Waterfall as the next scene and loads MoviePlayer in the same
		// step.
		GameObject.Find("Player").transform.position = new Vector3(0, 1, 20);
		Step();
		Assert.Equal("MoviePlayer", Application.loadedLevelName);
		Assert.Equal("Waterfall", ProgressHandler.instance.nextSceneName);
		Step(25);
		Assert.Equal("Enemy_Loading/DDOS_1mbps.mp4 (CancelOnInput)", Engine.Movies[1]);
		Assert.False(slider.enabled);
		// The slider is expected to appear only after 33 steps in the movie scene, showing a
		// partial value. The load finishes 5 steps later.
		Step(8);
		Assert.True(slider.enabled);
		Assert.InRange(slider.value, 0.2f, 0.8f);
		Step(5);
		Assert.Equal("Waterfall", Application.loadedLevelName);
	}

	[Fact]
	public void TeleporterMovesThePlayerToItsExitAndGlowsOnlyWhenNear()
	{
		Floor();
		// Starting at z -40 keeps the player far enough that the glow is off, and at z -10 it
		// should come on.
		Player player = PlayerAt(0, -40);
		Teleporter teleporter = Pad("Teleporter", new Vector3(0, 1, 10)).AddComponent<Teleporter>();
		teleporter.ToPosition = Make("Exit", new Vector3(30, 0, 30)).transform;
		teleporter.onExitDirection = new Vector3(-1, 0, 0);
		teleporter.onExitParticle = Particle("Flash");
		ParticleSystem glow = Make("Glow", Vector3.zero, teleporter.gameObject).AddComponent<ParticleSystem>();
		teleporter.particles = new[] { glow };
		Step();
		Assert.False(glow.enableEmission);
		player.transform.position = new Vector3(0, 1, -10);
		Step();
		Assert.True(glow.enableEmission);

		// Entering the pad should move the player to the exit's x and z at height 1. It should
		// also face the player along onExitDirection and stop the glow.
		player.transform.position = new Vector3(0, 1, 10);
		Step();
		Assert.Equal(new Vector3(30, 1, 30), player.transform.position);
		Assert.Equal(-1f, player.transform.forward.x, 3);
		Assert.False(glow.enableEmission);
		GameObject flash = GameObject.Find("Flash(Clone)");
		// The flash is parented to the player, so at player x 20 it sits at x 19. It should
		// outlast 150 steps and be gone by 190.
		Assert.Equal(player.transform, flash.transform.parent);
		player.transform.position = new Vector3(20, 1, 30);
		Step(150);
		Assert.True(flash);
		Assert.Equal(19f, flash.transform.position.x, 3);
		Step(40);
		Assert.False(flash);
	}

	[Fact]
	public void MenuPausesTogglesAndLoadsScenesAndIdlingTimesOut()
	{
		ProgressHandler progress = Progress(3);
		ParseInitializerSingleton parse = Make("Parse").AddComponent<ParseInitializerSingleton>();
		Player player = PlayerAt();
		GUINotifyController menu = Make("Menu").AddComponent<GUINotifyController>();
		menu.pauseMenu = Make("PauseMenu");
		menu.pauseMenu.SetActive(false);
		Make("Idle").AddComponent<TimeoutController>().timeBeforeTimeout = 2;
		Step();
		// Session time is captured before pausing, and 150 paused steps at timeScale 0 must not
		// advance it.
		float clock = player.GetSessionTime();
		menu.Pause();
		Step(150);
		Assert.True(menu.pauseMenu.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(clock, player.GetSessionTime());
		menu.Pause();
		Assert.False(menu.pauseMenu.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		menu.ToggleOneHandMode();
		Assert.True(player.GetComponent<FiringControls>().oneHandMode && player.GetComponent<MobileControls>().oneHandMode);
		menu.GoToMoreInfo();
		Assert.Single(Engine.OpenedUrls);

		// The idle timeout is 2. A touch and later a click each restart it, so 90 steps after the
		// click nothing has loaded and 40 more load Start.
		Step(60);
		Engine.Touches = new[] { new Touch { position = new Vector2(512, 600) } };
		Step();
		Engine.Touches = new Touch[0];
		Step(90);
		Engine.MouseButtons[0] = true;
		Step();
		Engine.MouseButtons[0] = false;
		Step(90);
		Assert.Equal(string.Empty, Application.loadedLevelName);
		Step(40);
		Assert.Equal("Start", Application.loadedLevelName);

		// press sets time to 0 and resets scores, progress and the back flag. It invokes a menu
		// method by reflection on a new controller and checks every button unpauses. It returns
		// the loaded level, then session score, previous scores, highest level and back flag
		// joined. Aardvark 593True keeps all values. Hub and Restart zero the session score,
		// GoToStart also zeroes previous scores, and GoToHomeScreen also clears the back flag.
		System.Func<string, string> press = method =>
		{
			parse.SessionScore = 5;
			parse.AllPreviousSessionScores = 9;
			parse.BackFromLevel = true;
			progress.highestLevelCompleted = 3;
			Time.timeScale = 0;
			typeof(GUINotifyController).GetMethod(method).Invoke(Make("Menu").AddComponent<GUINotifyController>(), null);
			Step();
			Assert.Equal(1f, Time.timeScale);
			return Application.loadedLevelName + " " + parse.SessionScore + parse.AllPreviousSessionScores + progress.highestLevelCompleted + parse.BackFromLevel;
		};
		Assert.Equal("Aardvark 593True", press("GoToAardvark"));
		Assert.Equal("juniperHub 093True", press("GoToHub"));
		Assert.Equal("MoviePlayer 093True", press("Restart"));
		Assert.Equal("Start 000True", press("GoToStart"));
		Assert.Equal("HomeScreen 000False", press("GoToHomeScreen"));
	}
}
