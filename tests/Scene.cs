using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the objects the game's scenes hold, on a fresh engine stand-in per test, and
/// steps it; a script that throws fails the test.</summary>
public abstract class Scene
{
	protected Scene()
	{
		Engine.Reset();
		typeof(FlurryAnalyticsListener).GetField("_instanceFound", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		UnityEngine.Random.seed = 7;
	}

	protected static void Step(int frames = 1)
	{
		Engine.Step(frames);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>Steps until the condition holds; results of the Parse stand-in arrive on other threads.</summary>
	protected static void StepUntil(Func<bool> condition, int frames = 600)
	{
		for (int i = 0; i < frames && !condition(); i++)
		{
			Step();
			System.Threading.Thread.Sleep(1);
		}
		Assert.True(condition());
	}

	protected static GameObject Make(string name, Vector3 position = default(Vector3), GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = position;
		return go;
	}

	protected static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	protected static Texture2D Picture() { return new Texture2D(64, 32); }

	protected static AudioClip Clip(string name, float seconds = 0.5f) { return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false); }

	protected static GameObject Particle(string name = "Spark")
	{
		GameObject prefab = Engine.Asset(new GameObject(name));
		prefab.AddComponent<ParticleSystem>();
		return prefab;
	}

	/// <summary>A floor whose top is at y = 0.</summary>
	protected static GameObject Floor()
	{
		GameObject floor = Make("Floor", new Vector3(0, -0.5f, 0));
		Box(floor, new Vector3(100, 1, 100));
		return floor;
	}

	/// <summary>The HUD objects the scripts find by name.</summary>
	protected static void Hud()
	{
		Make("GameScore").AddComponent<UILabel>().gameObject.AddComponent<GUIGameScore>();
		Make("Health").AddComponent<UIProgressBar>().value = 1;
		Make("EnemyCount").AddComponent<UILabel>().gameObject.AddComponent<GUIEnemyCount>();
		GameObject label = Engine.Asset(new GameObject("Message"));
		label.AddComponent<UILabel>();
		GUIControlDisplay messages = Make("Messages").AddComponent<GUIControlDisplay>();
		messages.nguiLabelPrefab = label;
		messages.allMessages = new List<UILabel>();
	}

	/// <summary>The gun FiringControls loads for GunType.BULLET.</summary>
	protected static BasicWeapon Gun()
	{
		GameObject bullet = Engine.Asset(new GameObject("Bullet"));
		bullet.tag = "Projectile";
		BasicProjectile shot = bullet.AddComponent<BasicProjectile>();
		shot.deathParticle = Particle();
		bullet.rigidbody.isKinematic = true;
		Box(bullet, Vector3.one * 0.2f, true);
		GameObject gun = Engine.Asset(new GameObject("Gun"));
		gun.tag = "Weapon";
		BasicWeapon weapon = gun.AddComponent<BasicWeapon>();
		weapon.anim = gun.AddComponent<Animator>();
		weapon.parentProjectile = bullet;
		weapon.shootLocation = Make("Muzzle", new Vector3(0, 0, 0.5f), gun).transform;
		Engine.Prefabs["Weapons/Gun/Gun"] = gun;
		return weapon;
	}

	/// <summary>The player as the levels hold it, standing on the floor at (x, 1, z).</summary>
	protected static Player PlayerAt(float x = 0, float z = 0)
	{
		Gun();
		GameObject p = new GameObject("Player");
		p.SetActive(false);
		p.tag = "Player";
		p.layer = 8;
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
		firing.gunLocation = Make("GunLocation", new Vector3(0.4f, 0.5f, 0.5f), p).transform;
		firing.enemyLocatorGobj = Make("Locator", Vector3.zero, p);
		firing.enemyLocatorText = Make("LocatorText", Vector3.zero, p).AddComponent<TextMesh>();
		firing.enemyLocatorTextBG = Make("LocatorBack", Vector3.zero, p).AddComponent<SpriteRenderer>();
		firing.jumpBtn = firing.attackBtn = Picture();
		GameObject frustum = Make("ViewFrustum", new Vector3(0, 0, 5), p);
		frustum.layer = 8;
		Box(frustum, new Vector3(8, 3, 10), true);
		firing.TriggerCollider = frustum.AddComponent<FrustumCollider>();
		GameObject head = Make("HeadCollider", new Vector3(0, 1, 0), p);
		Box(head, new Vector3(0.5f, 0.2f, 0.5f), true);
		head.AddComponent<HeadCollider>().player = p;
		p.SetActive(true);
		return player;
	}

	/// <summary>An enemy of the given kinds, tagged "Enemy", built inactive and set up before it wakes.</summary>
	protected static TEnemy Foe<TEnemy, TAI>(string name, Vector3 position, Action<TAI> setUp = null, bool animated = true) where TEnemy : Enemy where TAI : A_AI
	{
		GameObject e = new GameObject(name);
		e.SetActive(false);
		e.tag = "Enemy";
		e.transform.position = position;
		Box(e, Vector3.one);
		e.AddComponent<MeshRenderer>();
		e.AddComponent<AudioSource>();
		if (animated)
			e.AddComponent<Animator>();
		e.AddComponent<NavMeshAgent>();
		TEnemy enemy = e.AddComponent<TEnemy>();
		enemy.displayName = name.ToUpper();
		enemy.deathMaterial = new Material(Shader.Find("Dissolve"));
		enemy.DissolveParticleSystem1 = Particle("Dissolve1");
		enemy.DissolveParticleSystem2 = Particle("Dissolve2");
		TAI ai = e.AddComponent<TAI>();
		if (setUp != null)
			setUp(ai);
		e.SetActive(true);
		return enemy;
	}
}
