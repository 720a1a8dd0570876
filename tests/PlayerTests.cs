/*
 * Player tests drive input through Engine's touch, key, mouse and platform fields, and switch
 * Platform to an editor value before using keys or the mouse. They cover movement past a dead
 * zone, jumping under a ceiling, enemy lock-on and firing. They also cover bullets, grenades and
 * blasts, homing missiles, stun shots and the effects of damage. Small static helpers build input,
 * read the gun or count bullets, and are shared across tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : Scene
{
	/// <summary>
	/// Replaces the whole touch array with one touch, so each call ends any earlier touch; an empty
	/// array lifts the finger.
	/// </summary>
	static void Finger(TouchPhase phase, float x, float y) { Engine.Touches = new[] { new Touch { position = new Vector2(x, y), phase = phase } }; }

	/// <summary>
	/// Returns the first object tagged Weapon, which in these scenes is the player's gun.
	/// </summary>
	static Animator GunAnimator() { return GameObject.FindGameObjectWithTag("Weapon").GetComponent<Animator>(); }

	[Fact]
	public void TouchAndKeysMoveAndTurnThePlayerPastTheDeadZone()
	{
		Floor();
		Hud();
		Player player = PlayerAt();
		// A 20-pixel move from 256,384 stays inside the dead zone and must not turn the player.
		// Moving 80 right and 100 up then turns and walks it.
		Finger(TouchPhase.Began, 256, 384);
		Step();
		Finger(TouchPhase.Moved, 276, 384);
		Step(10);
		Assert.Equal(Vector3.zero, player.transform.eulerAngles);
		Finger(TouchPhase.Moved, 336, 484);
		Step(30);
		Assert.InRange(player.transform.eulerAngles.y, 5, 45);
		Assert.True(player.transform.position.z > 0.5f && player.transform.position.x > 0);
		Assert.Equal(1, player.transform.position.y, 3);
		Assert.True(GunAnimator().GetBool("isMoving"));
		MobileControls controls = player.GetComponent<MobileControls>();
		// Exactly one draw each of the up and left pointer images is expected while the finger is
		// held.
		Assert.Single(Engine.Draws, d => d.texture == controls.pointerImages.up);
		Assert.Single(Engine.Draws, d => d.texture == controls.pointerImages.left);
		Engine.Touches = new Touch[0];
		Step(120);
		Assert.False(GunAnimator().GetBool("isMoving"));

		// Under an editor platform, S and LeftArrow are expected to move the player back and turn
		// it left.
		Engine.Platform = RuntimePlatform.WindowsEditor;
		Vector3 start = player.transform.position, heading = player.transform.forward;
		Engine.Keys.Add(KeyCode.S);
		Engine.Keys.Add(KeyCode.LeftArrow);
		Step(20);
		Assert.True(player.transform.InverseTransformDirection(player.transform.position - start).z < -0.5f, "moved back");
		Assert.True(player.transform.InverseTransformDirection(heading).x > 0.1f, "turned left");
		// Walking with the mouse at x 200 and x 800 must cover the same distance, so mouse
		// position does not change walking speed.
		Assert.Equal(Walk(player, 200), Walk(player, 800), 3);
	}

	/// <summary>How far W held for 30 frames moves the player, with the mouse resting at x.</summary>
	static float Walk(Player player, float x)
	{
		// Clears keys and lets 5 steps pass before measuring, so earlier input does not leak into
		// the distance.
		Engine.Keys.Clear();
		Engine.MousePosition = new Vector3(x, 384, 0);
		Step(5);
		Vector3 start = player.transform.position;
		Engine.Keys.Add(KeyCode.W);
		Step(30);
		return (player.transform.position - start).magnitude;
	}

	/// <summary>
	/// Returns the highest rise above y 1, the resting height. Each sample is taken before its
	/// step, so the position after the last step is not included.
	/// </summary>
	static float Peak(Player player, int frames)
	{
		float top = 0;
		for (int i = 0; i < frames; i++, Step())
			top = System.Math.Max(top, player.transform.position.y - 1);
		return top;
	}

	[Fact]
	public void JumpLiftsAGroundedPlayerUntilTheHeadHitsSomething()
	{
		Floor();
		Hud();
		Player player = PlayerAt();
		// One frame of Space under an editor platform should lift the player 0.05 to 0.07 and land
		// it back at 1.
		Engine.Platform = RuntimePlatform.OSXEditor;
		Step();
		Engine.Keys.Add(KeyCode.Space);
		Step();
		Engine.Keys.Clear();
		Assert.InRange(Peak(player, 30), 0.05f, 0.07f);
		Assert.Equal(1, player.transform.position.y, 4);
		Assert.True(player.GetComponent<CharacterController>().isGrounded);

		// A touch tap at 900,600 is expected to give the same jump height.
		Finger(TouchPhase.Began, 900, 600);
		Step();
		Engine.Touches = new Touch[0];
		Assert.InRange(Peak(player, 30), 0.05f, 0.07f);

		// A ceiling centred at 2.62 with height 1 has its underside at 2.12, which should cut the
		// jump to 0.01 to 0.04.
		Box(Make("Ceiling", new Vector3(0, 2.62f, 0)), new Vector3(4, 1, 4));
		Engine.Keys.Add(KeyCode.Space);
		Step();
		Engine.Keys.Clear();
		Assert.InRange(Peak(player, 30), 0.01f, 0.04f);
		Assert.Equal(1, player.transform.position.y, 4);
	}

	[Fact]
	public void LockOnTakesTheNearestEnemyThatARayReachesAndAimsTheGunAtIt()
	{
		Floor();
		Hud();
		Player player = PlayerAt();
		// Registers a clip named Behind so the test can see which sound lock-on puts on Speaker.
		player.AudioEventHandlerObject.ParametricAudioList.Add(new AudioEventHandler.ParametricAudio(ParametricAudioEventType.BEHINDYOU)
		{ EnemyAudioList = new System.Collections.Generic.List<AudioEventHandler.EnemyAudio> { new AudioEventHandler.EnemyAudio(AudioEventEnemyType.NIBBLER) { AudioList = new System.Collections.Generic.List<AudioClip> { Clip("Behind") } } } });
		FiringControls firing = player.GetComponent<FiringControls>();
		Step(5);
		Assert.False(firing.enemyLocatorGobj.activeSelf);
		// Near at z 4 is hidden by the 2-wide wall at z 2. The ray to Far at (3.5,0.5,6) crosses z
		// 2 at x about 1.17, clear of the wall's edge at 1. So lock-on takes Far until the wall is
		// destroyed.
		Enemy near = Foe<Enemy, MouseAI>("Near", new Vector3(0, 0.5f, 4)), far = Foe<Enemy, MouseAI>("Far", new Vector3(3.5f, 0.5f, 6));
		GameObject wall = Make("Wall", new Vector3(0, 1, 2));
		Box(wall, new Vector3(2, 3, 0.2f));
		Step(60);
		Assert.True(firing.enemyLocatorGobj.activeSelf && firing.enemyLocatorTextBG.enabled);
		Assert.Equal(far.transform.position, firing.enemyLocatorGobj.transform.position);
		Assert.Equal("FAR", firing.enemyLocatorText.text);
		Transform gun = GameObject.FindGameObjectWithTag("Weapon").transform;
		Assert.True(gun.InverseTransformDirection((far.transform.position - gun.position).normalized).z > 0.99f);
		Assert.Equal("Behind", player.AudioEventHandlerObject.Speaker.clip.name);

		Object.Destroy(wall);
		Step(2);
		Assert.Equal("NEAR", firing.enemyLocatorText.text);
		// Moving both enemies to z -5, behind the player, must clear the lock and hide the
		// locator.
		near.transform.position = far.transform.position = new Vector3(0, 0.5f, -5);
		Step(2);
		Assert.False(firing.enemyLocatorGobj.activeSelf || firing.enemyLocatorTextBG.enabled);

		Object.Destroy(player.gameObject);
		Step();
		// The player is rebuilt with GunType.NONE. A fire tap still locks onto Near but must spawn
		// no bullet.
		firing = PlayerAt(gunType: GunType.NONE).GetComponent<FiringControls>();
		near.transform.position = new Vector3(0, 0.5f, 4);
		Finger(TouchPhase.Began, 900, 100);
		Step(2);
		Assert.Equal("NEAR", firing.enemyLocatorText.text);
		Assert.Empty(Bullets());
	}

	/// <summary>
	/// Counts only Bullet clones, so other Projectile-tagged objects such as the missile are left
	/// out.
	/// </summary>
	static GameObject[] Bullets() { return System.Array.FindAll(GameObject.FindGameObjectsWithTag("Projectile"), g => g.name == "Bullet(Clone)"); }

	[Fact]
	public void TouchClickOrAutoFireShootsBulletsFromTheMuzzle()
	{
		Floor();
		Hud();
		Player player = PlayerAt();
		Step();
		Finger(TouchPhase.Began, 900, 100);
		Step();
		GameObject bullet = Assert.Single(Bullets());
		Assert.True(GunAnimator().GetBool("isShooting"));
		Assert.Equal("Shot", player.GetComponent<AudioSource>().clip.name);
		Assert.True(player.GetComponent<AudioSource>().isPlaying);
		Vector3 from = bullet.transform.position;
		// Holding the touch stationary must not fire again, so only a Began touch shoots.
		Finger(TouchPhase.Stationary, 900, 100);
		Step(10);
		Assert.False(GunAnimator().GetBool("isShooting"));
		Assert.Single(Bullets());
		Assert.Equal(5f, (bullet.transform.position - from).z, 3);
		Assert.Equal(2, Engine.Draws.Count(d => d.texture == player.GetComponent<FiringControls>().attackBtn));

		Engine.Touches = new Touch[0];
		// Under WindowsEditor, holding the mouse button fires repeatedly. Two bullets appear in 10
		// steps and all are gone within 300.
		Engine.Platform = RuntimePlatform.WindowsEditor;
		Engine.MousePosition = new Vector3(900, 100, 0);
		Engine.MouseButtons[0] = true;
		Step(10);
		Assert.Equal(2, Bullets().Length);
		Step(300);
		Assert.Empty(Bullets());

		Engine.MouseButtons[0] = false;
		// In oneHandMode the gun is expected to fire by itself at an enemy ahead, 2 or 3 bullets
		// in 31 steps.
		player.GetComponent<FiringControls>().oneHandMode = true;
		Foe<Enemy, BasicAI>("Target", new Vector3(0, 0.5f, 8), ai => ai.isStatic = true);
		Step(31);
		Assert.InRange(Bullets().Length, 2, 3);
	}

	[Fact]
	public void ShotDamagesTheEnemyItEntersAndDiesOnAnythingButThePlayersOwnColliders()
	{
		Floor();
		Hud();
		Player player = PlayerAt();
		// The target stands at height 1.5, in the bullet's path. One shot takes 10 health, and its
		// Spark disappears 40 steps later.
		Enemy enemy = Foe<Enemy, BasicAI>("Target", new Vector3(0, 1.5f, 6), ai => ai.isStatic = true);
		Step();
		A_Weapon gun = GameObject.FindGameObjectWithTag("Weapon").GetComponent<A_Weapon>();
		gun.Fire();
		Step(5);
		Assert.Single(Bullets());
		Step(10);
		Assert.Empty(Bullets());
		Assert.Equal(90, enemy.CurHealth);
		Assert.NotNull(GameObject.Find("Spark(Clone)"));
		Step(40);
		Assert.Null(GameObject.Find("Spark(Clone)"));

		// A wall at z 3 stops the second shot before the enemy, so health stays 90.
		Box(Make("Wall", new Vector3(0, 1.5f, 3)), new Vector3(4, 3, 0.2f));
		gun.Fire();
		Step(10);
		Assert.Empty(Bullets());
		Assert.Equal(90, enemy.CurHealth);
	}

	/// <summary>
	/// Builds an explosion prefab with a 3-unit Box, an ExplosionProjectile dealing 30, and a
	/// kinematic rigidbody so gravity does not move it.
	/// </summary>
	static GameObject Boom()
	{
		GameObject boom = Engine.Asset(new GameObject("Boom"));
		Box(boom, Vector3.one * 3, true);
		boom.AddComponent<ExplosionProjectile>().damage = 30;
		boom.rigidbody.isKinematic = true;
		return boom;
	}

	[Fact]
	public void GrenadeExplodesOnAnEnemyOrAfterItsTimeAndTheBlastHurtsInItsFirstFrameOnly()
	{
		Floor();
		Hud();
		PlayerAt();
		Enemy struck = Foe<Enemy, BasicAI>("Struck", new Vector3(0, 0.5f, 4), ai => ai.isStatic = true);
		Enemy walker = Foe<Enemy, NavMeshAI>("Walker", new Vector3(6, 0.5f, 8));
		GameObject grenade = Make("Grenade", new Vector3(0, 1, 1));
		grenade.tag = "Grenade";
		Box(grenade, Vector3.one * 0.3f);
		GrenadeProjectile thrown = grenade.AddComponent<GrenadeProjectile>();
		thrown.speed = 6;
		thrown.deathParticle = Boom();
		Step(5);
		// The NavMeshAI walker is expected to set its destination to the grenade while it flies.
		Assert.True((grenade.transform.position - walker.GetComponent<NavMeshAgent>().destination).magnitude < 0.2f, "heads for the grenade");
		Step(30);
		Assert.False(grenade);
		// struck drops from 100 to 70 because the grenade explodes on reaching it at z 4.
		Assert.Equal(70, struck.CurHealth);
		GameObject blast = GameObject.Find("Boom(Clone)");
		// The walker moved into the blast after its first frame takes no damage.
		walker.transform.position = blast.transform.position;
		Step(5);
		Assert.Equal(100, walker.CurHealth);
		Step(60);
		Assert.False(blast);

		// With speed 0 and explodeTime 0.5 the grenade waits in place. It still exists after 25
		// steps, during which struck moves toward it, and explodes within 10 more.
		GrenadeProjectile late = Make("Grenade", new Vector3(4, 1, 3)).AddComponent<GrenadeProjectile>();
		late.tag = "Grenade";
		late.deathParticle = Boom();
		late.explodeTime = 0.5f;
		late.speed = 0;
		Vector3 from = struck.transform.position;
		Step(25);
		Assert.True(late);
		Vector3 went = struck.transform.position - from, toGrenade = late.transform.position - from;
		went.y = toGrenade.y = 0;
		Assert.True((went.normalized - toGrenade.normalized).magnitude < 0.1f, "a chaser heads for the grenade, not the player");
		Step(10);
		Assert.False(late);
		Assert.NotNull(GameObject.Find("Boom(Clone)"));
	}

	[Fact]
	public void HomingMissileSteersToTheFirstEnemyInRangeAndExplodesOnIt()
	{
		Floor();
		Hud();
		PlayerAt();
		GameObject missile = Make("Missile", new Vector3(0, 1, 1));
		missile.tag = "Projectile";
		Box(missile, Vector3.one * 12, true);
		// The missile carries a 12-unit trigger box, and its Nose child carries a 0.3-unit one
		// linked back through parent.
		HomingProjectile homing = missile.AddComponent<HomingProjectile>();
		homing.deathParticle = Boom();
		missile.rigidbody.useGravity = false;
		GameObject nose = Make("Nose", Vector3.zero, missile);
		Box(nose, Vector3.one * 0.3f, true);
		nose.AddComponent<HomingCollisionTrigger>().parent = homing;
		Step(30);
		Assert.True(missile.rigidbody.velocity.z > 0 && missile.rigidbody.velocity.x == 0, "drifts along the player's facing");

		// Gone enters range first and is destroyed after Target appears. The missile must drop the
		// destroyed enemy and steer to the one left.
		Enemy gone = Foe<Enemy, BasicAI>("Gone", new Vector3(-4, 1, 4), ai => ai.isStatic = true);
		Step(2);
		Foe<Enemy, BasicAI>("Target", new Vector3(4, 1, 4), ai => ai.isStatic = true);
		Object.Destroy(gone.gameObject);
		Step(30);
		Assert.True(missile.rigidbody.velocity.x > 0, "steers to the enemy left in range");
		Step(90);
		Assert.False(missile);
		Assert.True((GameObject.Find("Boom(Clone)").transform.position - new Vector3(4, 1, 4)).magnitude < 1);
	}

	[Fact]
	public void StunShotStopsTheEnemysAiAndAgentForItsDuration()
	{
		Floor();
		Hud();
		PlayerAt();
		Enemy enemy = Foe<Enemy, NavMeshAI>("Target", new Vector3(0, 0.5f, 4));
		GameObject shot = Make("Stun", new Vector3(0, 0.5f, 4));
		Box(shot, Vector3.one, true);
		// A stun of 1 should disable NavMeshAI and its agent within 2 steps and restore both by
		// 62. The shot itself should be gone by 122.
		shot.AddComponent<StunProjectile>().stunDuration = 1;
		Step(2);
		Assert.False(enemy.GetComponent<NavMeshAI>().enabled || enemy.GetComponent<NavMeshAgent>().enabled);
		Step(60);
		Assert.True(enemy.GetComponent<NavMeshAI>().enabled && enemy.GetComponent<NavMeshAgent>().enabled);
		Step(60);
		Assert.False(shot);
	}

	[Fact]
	public void HitLowersHealthFlashesVibratesAndPushesThePlayer()
	{
		Floor();
		Hud();
		Player player = PlayerAt();
		Renderer flash = player.damageMesh.renderer;
		Step();
		// The flash colour tracks remaining health: 80 gives highColor, 50 mediumColor and 25
		// lowColor.
		player.TakeDamage(20, new Vector3(0, 0, -0.2f));
		Assert.Equal(80, player.CurHealth);
		Assert.Equal(0.8f, GameObject.Find("Health").GetComponent<UIProgressBar>().value);
		Assert.Equal(1, Engine.Vibrations);
		Assert.True(flash.enabled);
		Assert.Equal(player.highColor, flash.material.color);
		Step(4);
		Assert.False(flash.enabled);
		Assert.Equal(player.normalColor, flash.material.color);
		Assert.True(player.transform.position.z < -0.5f);

		player.TakeDamage(30);
		Assert.Equal(player.mediumColor, flash.material.color);
		// Under WindowsEditor no vibration is added, so the count stays at 2 after the third hit.
		Engine.Platform = RuntimePlatform.WindowsEditor;
		player.TakeDamage(25);
		Assert.Equal(player.lowColor, flash.material.color);
		Assert.Equal(2, Engine.Vibrations);
		// At timeScale 0.5 a fourth hit of 25 leaves health at 25 (100-20-30-25), so that hit is
		// not applied.
		Time.timeScale = 0.5f;
		player.TakeDamage(25);
		Assert.Equal(25, player.CurHealth);
	}
}
