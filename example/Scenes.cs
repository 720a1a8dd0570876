// What the game's scenes hold, built in code the way a scene load would build them: the host's
// part, which Unity's scene files do in the real game. The start (Program.cs) and the tests build
// their scenes from these.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Parents the object before setting localPosition, so the position is relative to the parent;
	/// with no parent it is the position in the scene.
	/// </summary>
	public static GameObject Make(string name, Vector3 position = default(Vector3), GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = position;
		return go;
	}

	public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
	{
		// Solid by default; trigger = true makes it a trigger volume such as the exit pad, the
		// bullet and the view frustum.
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	public static UILabel Label(string name, GameObject parent = null) { return Make(name, Vector3.zero, parent).AddComponent<UILabel>(); }

	/// <summary>Blank art: the pictures are not drawn.</summary>
	public static Texture2D Picture() { return new Texture2D(64, 32); }

	/// <summary>
	/// Mono at 1000 samples a second, so the length in samples is seconds × 1000: the default 0.5 s
	/// gives 500 samples.
	/// </summary>
	public static AudioClip Clip(string name, float seconds = 0.5f) { return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false); }

	public static GameObject Particle(string name = "Spark")
	{
		// Marked as an asset before the ParticleSystem is added, as Engine.Asset requires, so the
		// prefab stays out of the scene and survives level loads.
		GameObject prefab = Engine.Asset(new GameObject(name));
		prefab.AddComponent<ParticleSystem>();
		return prefab;
	}

	/// <summary>A floor whose top is at y = 0.</summary>
	public static GameObject Floor()
	{
		// Centre at y = -0.5 with height 1, so the box spans y -1..0 and its top is y = 0, across
		// 100 × 100 units.
		GameObject floor = Make("Floor", new Vector3(0, -0.5f, 0));
		Box(floor, new Vector3(100, 1, 100));
		return floor;
	}

	/// <summary>The HUD objects the scripts find by name.</summary>
	public static void Hud()
	{
		Label("GameScore").gameObject.AddComponent<GUIGameScore>();
		Make("Health").AddComponent<UIProgressBar>().value = 1;
		Label("EnemyCount").gameObject.AddComponent<GUIEnemyCount>();
		// The message row prefab is an asset made before its UILabel, so the prefab itself is
		// never updated or found by name; only copies of it enter the scene.
		GameObject label = Engine.Asset(new GameObject("Message"));
		label.AddComponent<UILabel>();
		GUIControlDisplay messages = Make("Messages").AddComponent<GUIControlDisplay>();
		messages.nguiLabelPrefab = label;
		messages.allMessages = new List<UILabel>();
	}

	/// <summary>Registers "Weapons/Gun/Gun", the gun FiringControls loads for GunType.BULLET.</summary>
	static void Gun()
	{
		// The bullet is an asset outside the gun's hierarchy, so when Engine.Clone copies the gun,
		// the copy's parentProjectile still points at this bullet prefab, while shootLocation, a
		// child of the gun, is remapped to the copy's own Muzzle.
		GameObject bullet = Engine.Asset(new GameObject("Bullet"));
		bullet.tag = "Projectile";
		bullet.AddComponent<BasicProjectile>().deathParticle = Particle();
		bullet.rigidbody.isKinematic = true;
		Box(bullet, Vector3.one * 0.2f, true);
		GameObject gun = Engine.Asset(new GameObject("Gun"));
		gun.tag = "Weapon";
		BasicWeapon weapon = gun.AddComponent<BasicWeapon>();
		weapon.anim = gun.AddComponent<Animator>();
		weapon.parentProjectile = bullet;
		weapon.shootLocation = Make("Muzzle", new Vector3(0, 0, 0.5f), gun).transform;
		// The key is the path Resources.Load asks for; each call builds fresh prefabs and replaces
		// the earlier entry.
		Engine.Prefabs["Weapons/Gun/Gun"] = gun;
	}

	/// <summary>The player as the levels hold it, standing on the floor at (x, 1, z).</summary>
	public static Player PlayerAt(float x = 0, float z = 0, GunType gunType = GunType.BULLET)
	{
		Gun();
		GameObject p = new GameObject("Player");
		// Built inactive so every field below is set before its behaviours wake when it is
		// activated at the end.
		p.SetActive(false);
		p.tag = "Player";
		p.layer = 8;
		// y = 1 stands it on the floor, whose top is at y = 0.
		p.transform.position = new Vector3(x, 1, z);
		p.AddComponent<CharacterController>();
		p.AddComponent<Rigidbody>().isKinematic = true;
		AudioEventHandler audio = p.AddComponent<AudioEventHandler>();
		p.AddComponent<AudioSource>();
		GameObject damage = Make("DamageMesh", Vector3.zero, p);
		damage.AddComponent<MeshRenderer>().enabled = false;
		Player player = p.AddComponent<Player>();
		player.damageMesh = damage;
		player.AudioEventHandlerObject = audio;
		player.AudioClips = new[] { Clip("Shot") };
		MobileControls moves = p.AddComponent<MobileControls>();
		moves.pointerImages = new DirectionalPointers { up = Picture(), down = Picture(), left = Picture(), right = Picture() };
		moves.damageMesh = damage;
		FiringControls firing = p.AddComponent<FiringControls>();
		firing.gunType = gunType;
		firing.gunLocation = Make("GunLocation", new Vector3(0.4f, 0.5f, 0.5f), p).transform;
		firing.enemyLocatorGobj = Make("Locator", Vector3.zero, p);
		firing.enemyLocatorText = Make("LocatorText", Vector3.zero, p).AddComponent<TextMesh>();
		firing.enemyLocatorTextBG = Make("LocatorBack", Vector3.zero, p).AddComponent<SpriteRenderer>();
		// Both buttons share one blank picture.
		firing.jumpBtn = firing.attackBtn = Picture();
		// Centred 5 ahead with depth 10, the trigger box reaches from the player's position to 10
		// units in front, 8 wide and 3 high, in the player's local space.
		GameObject frustum = Make("ViewFrustum", new Vector3(0, 0, 5), p);
		frustum.layer = 8;
		Box(frustum, new Vector3(8, 3, 10), true);
		firing.TriggerCollider = frustum.AddComponent<FrustumCollider>();
		GameObject head = Make("HeadCollider", new Vector3(0, 1, 0), p);
		// A thin trigger slab one unit above the player's origin, linked back to the player
		// object.
		Box(head, new Vector3(0.5f, 0.2f, 0.5f), true);
		head.AddComponent<HeadCollider>().player = p;
		p.SetActive(true);
		return player;
	}

	/// <summary>An enemy of the given kinds, tagged "Enemy", built inactive and set up before it wakes.</summary>
	public static TEnemy Foe<TEnemy, TAI>(string name, Vector3 position, Action<TAI> setUp = null, bool animated = true) where TEnemy : Enemy where TAI : A_AI
	{
		GameObject e = new GameObject(name);
		e.SetActive(false);
		e.tag = "Enemy";
		e.transform.position = position;
		// A solid unit cube, not a trigger.
		Box(e, Vector3.one);
		e.AddComponent<MeshRenderer>();
		e.AddComponent<AudioSource>();
		// The levels in Program pass false, so those enemies get no Animator.
		if (animated)
			e.AddComponent<Animator>();
		e.AddComponent<NavMeshAgent>();
		TEnemy enemy = e.AddComponent<TEnemy>();
		// "Worm" becomes "WORM".
		enemy.displayName = name.ToUpper();
		enemy.deathMaterial = new Material(Shader.Find("Dissolve"));
		enemy.DissolveParticleSystem1 = Particle("Dissolve1");
		enemy.DissolveParticleSystem2 = Particle("Dissolve2");
		TAI ai = e.AddComponent<TAI>();
		// Runs while the object is still inactive; Program uses it to set isStatic before the AI
		// wakes.
		if (setUp != null)
			setUp(ai);
		e.SetActive(true);
		return enemy;
	}

	/// <summary>The Success and Failure scenes: the results screen.</summary>
	public static GUIMission Results()
	{
		GUIMission mission = Make("Mission").AddComponent<GUIMission>();
		mission.SessionPlayerNameInput = Make("NameInput").AddComponent<UIInput>();
		mission.SubmitLoginButton = Make("SubmitLogin").AddComponent<UIButton>();
		mission.SubmitLoggedInSprite = Make("SubmitLoggedIn");
		mission.EnemiesKilled = Label("EnemiesKilled");
		mission.HealthBonus = Label("HealthBonus");
		mission.TimeBonus = Label("TimeBonus");
		mission.CleanSweepBonus = Label("CleanSweepBonus");
		mission.PreviousLevelScore = Label("PreviousLevelScore");
		mission.FinalScore = Label("FinalScore");
		mission.ProfanityMessage = Make("ProfanityMessage").AddComponent<TweenScale>();
		// Disabled so it stays still, since an enabled tween advances on every Update.
		mission.ProfanityMessage.enabled = false;
		return mission;
	}

	/// <summary>The Leaderboard and HighScores scenes: a scroll view of rows made from the row prefab.</summary>
	public static GUILeaderboard Leaderboard()
	{
		// The row prefab is an asset, and its labels and sprite are its children, so each Clone of
		// it gets Rank, Name, Score and Current pointing at the copy's own children.
		GameObject row = Engine.Asset(new GameObject("LeaderboardItem"));
		GUILeaderboardItem item = row.AddComponent<GUILeaderboardItem>();
		item.Rank = Label("Rank", row);
		item.Name = Label("Name", row);
		item.Score = Label("Score", row);
		item.Current = Make("Current", Vector3.zero, row).AddComponent<UISprite>();
		GUILeaderboard board = Make("Leaderboard").AddComponent<GUILeaderboard>();
		board.Item = item;
		board.ScrollView = Make("ScrollView").AddComponent<UIScrollView>();
		// A child of the scroll view, so MoveRelative on the view moves the rows with it.
		board.ItemParent = Make("Grid", Vector3.zero, board.ScrollView.gameObject);
		board.RankingText = Label("RankingText");
		board.RankingText.gameObject.SetActive(false);
		board.Ranking = Label("Ranking");
		board.Score = Label("YourScore");
		board.LevelName = Label("LevelName");
		// Program waits until board.spinner is null before it reads the leaderboard.
		board.spinner = Make("Spinner").AddComponent<UISprite>();
		return board;
	}
}
