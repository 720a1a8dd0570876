/*
 * Exercises each enemy AI in a small arena: the helpers build a floor, a HUD and a player, spawn a
 * foe whose AI is configured through a callback, then move the player and step the scene while
 * asserting on animator flags, navmesh destinations, speeds, meshes, clips and the player's
 * health. Placing the player inside or outside an AI's range switches it between roaming, chasing,
 * attacking and idling. Timings are asserted as step counts, so changing an AI's delays or speeds
 * will shift these numbers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyAiTests : Scene
{
	/// <summary>
	/// Spawn point shared by several foes; Roams measures wandering against it.
	/// </summary>
	static readonly Vector3 Home = new Vector3(0, 0.5f, 10);

	/// <summary>
	/// With the defaults the player stands at z -20, which is 30 units from Home, so a foe there
	/// starts out roaming rather than chasing.
	/// </summary>
	static Player Arena(float x = 0, float z = -20)
	{
		Floor();
		Hud();
		return PlayerAt(x, z);
	}

	/// <summary>
	/// Puts the player dz along z from the enemy and 0.5 higher; for example, -8 puts them 8 units
	/// behind it.
	/// </summary>
	static void Near(Player p, Component e, float dz) { p.transform.position = e.transform.position + new Vector3(0, 0.5f, dz); }

	/// <summary>
	/// Asserts the roam destination lies 3 units from Home on the ground plane, rounded to three
	/// decimals, which matches the wanderRadius of 3 set in the tests.
	/// </summary>
	static void Roams(NavMeshAgent a) { Assert.Equal(3f, Flat(a.destination, Home), 3); }

	/// <summary>
	/// The names become AudioClips in the order given, and the clip names asserted below depend on
	/// that order.
	/// </summary>
	static T Sounds<T>(T enemy, params string[] clips) where T : Enemy
	{
		enemy.AudioClips = clips.Select(n => Clip(n)).ToArray();
		return enemy;
	}

	/// <summary>
	/// Returns null while the enemy's AudioSource has no clip.
	/// </summary>
	static string Heard(Component c) { AudioClip clip = c.GetComponent<AudioSource>().clip; return clip == null ? null : clip.name; }

	/// <summary>
	/// Compares on the ground plane only: (3, 5, 4) against (0, 0, 0) gives 5.
	/// </summary>
	static float Flat(Vector3 a, Vector3 b) { a.y = b.y = 0; return (a - b).magnitude; }

	static float Gap(Component a, Component b) { return (a.transform.position - b.transform.position).magnitude; }

	/// <summary>
	/// Names the mesh after the object, so a mesh swap can be checked by name.
	/// </summary>
	static GameObject Shape(string name)
	{
		GameObject go = Make(name);
		go.AddComponent<MeshFilter>().mesh = new Mesh { name = name };
		return go;
	}

	static readonly string[] RamPoses = { "MOVING", "CHARGING", "RAM_WALL", "RAM_PLAYER", "RAMMING", "RAM_NOTHING", "TAUNTING", "STUNNED", "STUNNED_RECOVERY", "ROAMING" };

	/// <summary>
	/// Joins the true flags in RamPoses order, so "" means that none is set and a single name means
	/// that exactly one is.
	/// </summary>
	static string Pose(Animator a) { return string.Join(",", RamPoses.Where(a.GetBool)); }

	[Fact]
	public void BubbleDriftsToThePlayerAndPopsOnThemOrOnAnObstacle()
	{
		// The player is at the origin, the first bubble is 8 units away along z, and the second
		// sits at x 8 behind a wall at x 7.
		Player player = Arena(0, 0);
		Enemy bubble = Sounds(Foe<Enemy, BubbleAI>("Bubble", new Vector3(0, 1, 8), ai => ai.damage = 5), "Pop", "Far", "Near");
		Animator anim = bubble.GetComponent<Animator>();
		anim.avatar = new Avatar();
		AudioSource speaker = bubble.GetComponent<AudioSource>();
		Enemy blocked = Foe<Enemy, BubbleAI>("Bubble", new Vector3(8, 1, 0));
		GameObject wall = Make("Wall", new Vector3(7, 1, 0));
		wall.tag = "Obstacle";
		Box(wall, new Vector3(0.5f, 3, 3));
		// Within three steps the bubble whose path meets the Obstacle-tagged wall is expected to
		// be gone.
		Step(3);
		Assert.True(blocked == null, "an obstacle removes it");
		// The threshold is a gap of 3: just outside it the bubble plays "Far" with isPlayerClose
		// false; inside it, "Near" with the flag true.
		StepUntil(() => Gap(bubble, player) < 3.2f);
		Step();
		Assert.False(anim.GetBool("isPlayerClose"));
		Assert.Equal("Far", Heard(bubble));
		StepUntil(() => Gap(bubble, player) < 3);
		Step();
		Assert.True(anim.GetBool("isPlayerClose"));
		Assert.Equal("Near", Heard(bubble));
		Assert.Equal(100f, player.CurHealth);
		// The pop costs the player its damage of 5 (100 to 95) and leaves "Pop" on the speaker
		// captured before the bubble was destroyed.
		StepUntil(() => bubble == null, 30);
		Assert.Equal(95f, player.CurHealth);
		Assert.Equal("Pop", speaker.clip.name);
		Assert.Equal("2 THREATS REMAINING", GameObject.Find("EnemyCount").GetComponent<UILabel>().text);
		// Popping is expected to add no HUD messages.
		Assert.Empty(GameObject.Find("Messages").GetComponent<GUIControlDisplay>().allMessages);
	}

	[Fact]
	public void NavMeshAgentsHeadForThePlayerOrTheirTarget()
	{
		Player player = Arena(0, 0);
		// The chaser's target range is 3; the guard has no target setup and is expected to stay
		// where it spawned.
		Enemy chaser = Foe<Enemy, FocusPlayerAI>("Worm", Home, ai => ai.inTargetRange = 3);
		Enemy guard = Foe<Enemy, NavMeshAI>("Guard", new Vector3(10, 0.5f, 0));
		NavMeshAgent chase = chaser.GetComponent<NavMeshAgent>();
		Step(30);
		Assert.Equal(player.transform.position, chase.destination);
		Assert.True(chaser.transform.position.z < 9.5f);
		Assert.Equal(new Vector3(10, 0.5f, 0), guard.transform.position);

		// Moving the player changes the chaser's destination on the very next step.
		player.transform.position = new Vector3(4, 1, 0);
		Step();
		Assert.Equal(player.transform.position, chase.destination);
		// Once inside range 3 the chaser stops: the gap stays between 2.8 and 3, and its
		// destination becomes its own position.
		StepUntil(() => Gap(chaser, player) < 3, 240);
		Step(30);
		Assert.InRange(Gap(chaser, player), 2.8f, 3);
		Assert.Equal(chaser.transform.position, chase.destination);
	}

	[Fact]
	public void PatrolBossWalksItsWaypointsInTurnAndItsFootHurtsThePlayer()
	{
		Player player = Arena();
		// Three waypoints form an L; visiting them as 0, 1, 2, 0, 1 checks that the patrol wraps
		// from the last one back to the first.
		Vector3[] points = { new Vector3(4, 0.5f, 0), new Vector3(4, 0.5f, 4), new Vector3(0, 0.5f, 4) };
		Enemy boss = Foe<Enemy, BruteForceAI>("BruteForce", new Vector3(0, 0.5f, 0), ai =>
		{
			ai.waypoints = points.Select(p => Make("Waypoint", p).transform).ToArray();
			ai.inTargetRange = 0.05f;
			ai.inPlayerRange = 0;
			ai.damage = 10;
			ai.pushStrength = 0.5f;
		});
		// The foot is a child box 0.8 units in front of the boss.
		GameObject foot = Make("Foot", new Vector3(0, 0, 0.8f), boss.gameObject);
		Box(foot, Vector3.one * 0.6f, true);
		foot.AddComponent<BruteForceFootCollider>().parent = boss.transform;
		foreach (int i in new[] { 0, 1, 2, 0, 1 })
			StepUntil(() => Flat(boss.transform.position, points[i]) < 0.1f, 100);

		// After the last loop the boss heads from (4, 4) toward (0, 4), so the player at x 2.5 is
		// in its path; one hit of 10 is expected and a push toward lower x.
		player.transform.position = new Vector3(2.5f, 1, 4);
		Step(20);
		Assert.Equal(90f, player.CurHealth);
		Assert.True(player.transform.position.x < 1.5f, "pushed away from the boss");
	}

	[Fact]
	public void MouseSwarmRunsToANearbyPointOneMouseAfterAnotherThenIdles()
	{
		Arena();
		MouseSwarmEnemy swarm = Make("Swarm", new Vector3(0, 0.5f, 6)).AddComponent<MouseSwarmEnemy>();
		// Five mice at x -2 to 2 and z -4, each with the clips Squeak, Groom, Sniff and Run in
		// that order.
		swarm.mice = Enumerable.Range(-2, 5).Select(x => Sounds(Foe<MouseEnemy, MouseAI>("Mouse", new Vector3(x, 0.5f, -4)), "Squeak", "Groom", "Sniff", "Run").GetComponent<MouseAI>()).ToList();
		Animator[] anims = swarm.mice.Select(m => m.GetComponent<Animator>()).ToArray();
		System.Func<bool> still = () => !anims.Any(a => a.GetBool("isMoving"));
		// The mice start one after another: after 3 steps only the first moves, and after 13 the
		// second does but not the third.
		Step(3);
		Assert.True(anims[0].GetBool("isMoving") && !anims[1].GetBool("isMoving"));
		Step(10);
		Assert.True(anims[1].GetBool("isMoving") && !anims[2].GetBool("isMoving"));
		Step(30);
		// All five share one destination, within 3 of the swarm's (0, 6) in x and z and at y 0.
		Vector3 point = swarm.mice[0].GetComponent<NavMeshAgent>().destination;
		Assert.All(swarm.mice, m => Assert.Equal(point, m.GetComponent<NavMeshAgent>().destination));
		Assert.Equal("Run", Heard(swarm.mice[4]));
		Assert.True(Mathf.Abs(point.x) <= 3 && Mathf.Abs(point.z - 6) <= 3 && point.y == 0);

		// Once all have stopped, their average position is within 2 of the point and stays
		// unchanged for 60 more steps.
		StepUntil(still, 240);
		Vector3[] spots = swarm.mice.Select(m => m.transform.position).ToArray();
		Assert.True((spots.Aggregate((a, b) => a + b) / 5 - point).magnitude < 2);
		Step(60);
		Assert.True(still());
		Assert.Equal(spots, swarm.mice.Select(m => m.transform.position).ToArray());
		// idleType 0 is expected to play Groom, and any other value Sniff.
		Assert.All(swarm.mice, m => Assert.Equal(m.GetComponent<Animator>().GetInteger("idleType") == 0 ? "Groom" : "Sniff", Heard(m)));
		// Idling ends on its own, and a new point is chosen.
		StepUntil(() => !still(), 90);
		Step(3);
		Assert.NotEqual(point, swarm.mice[0].GetComponent<NavMeshAgent>().destination);

		// Destroying every mouse removes the swarm within two steps.
		foreach (MouseAI mouse in swarm.mice)
			Object.Destroy(mouse.gameObject);
		Step(2);
		Assert.True(swarm == null);
	}

	[Fact]
	public void RamRoamsChasesChargesRamsAndTauntsOrIsStunnedByAWall()
	{
		Player player = Arena();
		RamEnemy ram = Foe<RamEnemy, RamAI>("Ram", Home, ai => { ai.damage = 10; ai.wanderRadius = 3; });
		Animator anim = ram.GetComponent<Animator>();
		NavMeshAgent agent = ram.GetComponent<NavMeshAgent>();
		// For the first 30 steps no flag is set; by step 70 the ram is roaming and has left Home.
		Step(30);
		Assert.Equal("", Pose(anim));
		Step(40);
		Assert.Equal("ROAMING", Pose(anim));
		Assert.NotEqual(Home, ram.transform.position);
		// Damage outside a stun leaves health at 100 but switches the pose to MOVING.
		ram.TakeDamage(10, Vector3.zero);
		Assert.Equal(100f, ram.CurHealth);
		Assert.Equal("MOVING", Pose(anim));

		// With the player 14 units away the ram chases at speed 10, then disables its agent to
		// charge.
		Near(player, ram, -14);
		Step(2);
		Assert.Equal("MOVING", Pose(anim));
		Assert.Equal(player.transform.position, agent.destination);
		Assert.Equal(10f, agent.speed);
		StepUntil(() => Pose(anim) == "CHARGING", 60);
		Assert.False(agent.enabled);
		// Moving the player a unit after the charge begins doesn't end the charge for 170 steps.
		player.transform.position += Vector3.right;
		Step(170);
		Assert.Equal("CHARGING", Pose(anim));
		StepUntil(() => Pose(anim) == "RAMMING", 20);
		StepUntil(() => Pose(anim) == "RAM_PLAYER", 60);
		StepUntil(() => player.CurHealth < 100, 30);
		Assert.Equal(90f, player.CurHealth);
		// The next step after the hit lifts the player above 1.8 and moves them at least 0.5
		// farther from the ram.
		float gap = Flat(player.transform.position, ram.transform.position);
		Step();
		Assert.True(player.transform.position.y > 1.8f, "knocked up");
		Assert.True(Flat(player.transform.position, ram.transform.position) > gap + 0.5f, "and back");
		// Taunting follows with no second hit, so health stays at 90.
		StepUntil(() => Pose(anim) == "TAUNTING", 90);
		Assert.Equal(90f, player.CurHealth);

		// The wall stands halfway to a player 8 units away along x, so the next charge meets the
		// wall first.
		Vector3 at = ram.transform.position;
		player.transform.position = at + new Vector3(8, 0.5f, 0);
		GameObject wall = Make("Wall", at + new Vector3(4, 0.5f, 0));
		wall.tag = "Obstacle";
		Box(wall, new Vector3(0.5f, 3, 4));
		StepUntil(() => Pose(anim) == "CHARGING", 200);
		StepUntil(() => Pose(anim) == "RAM_WALL", 240);
		StepUntil(() => Pose(anim) == "STUNNED", 30);
		// The stunned ram stops short of the wall and doesn't move for 280 steps.
		at = ram.transform.position;
		Assert.True(at.x < wall.transform.position.x);
		Step(280);
		Assert.Equal("STUNNED", Pose(anim));
		Assert.Equal(at, ram.transform.position);
		// Damage counts while stunned: 100 to 90.
		ram.TakeDamage(10, Vector3.zero);
		Assert.Equal(90f, ram.CurHealth);
		// Recovery turns the agent back on, and the ram then returns to MOVING or CHARGING.
		StepUntil(() => Pose(anim) == "STUNNED_RECOVERY", 30);
		Assert.True(agent.enabled);
		StepUntil(() => Pose(anim) == "MOVING" || Pose(anim) == "CHARGING", 70);
	}

	[Fact]
	public void RollerBallChasesOpensSpawnsTwoBubblesCoolsDownAndRoamsWhenLeft()
	{
		Player player = Arena();
		// A bare object named DDOSBubble is the spawner's enemy, so spawns can be counted in
		// spawnedEnemies.
		GameObject bubble = Engine.Asset(new GameObject("DDOSBubble"));
		EnemySpawner spawner = null;
		Enemy roller = Foe<Enemy, RollerBallAI>("Roller", Home, ai =>
		{
			ai.RollRanderer = Make("Ball", Vector3.zero, ai.gameObject);
			ai.wanderRadius = 3;
			spawner = ai.gameObject.AddComponent<EnemySpawner>();
			spawner.enemy = bubble;
			spawner.spawnOnStart = false;
			// The start spawn is off and both intervals are 100; the counts below are expected to
			// rise in pairs.
			spawner.spawnIntervalMin = spawner.spawnIntervalMax = 100;
		});
		Animator anim = roller.GetComponent<Animator>();
		NavMeshAgent agent = roller.GetComponent<NavMeshAgent>();
		Transform ball = roller.GetComponent<RollerBallAI>().RollRanderer.transform;
		// While roaming, the ball child turns away from identity.
		Step(70);
		Roams(agent);
		Assert.NotEqual(Quaternion.identity, ball.localRotation);

		// At 8 units the roller chases, stops with its agent off, and only opens (isPlayerClose)
		// when its two bubbles appear within 2 of it.
		Near(player, roller, -8);
		Step(2);
		Assert.Equal(player.transform.position, agent.destination);
		StepUntil(() => !agent.enabled, 60);
		Assert.False(anim.GetBool("isPlayerClose"));
		StepUntil(() => spawner.spawnedEnemies.Count == 2, 90);
		Assert.True(anim.GetBool("isPlayerClose"));
		Assert.All(spawner.spawnedEnemies, b => Assert.True(Gap(b.transform, roller) < 2));
		// Over 300 further steps no more bubbles appear; it then closes and spawns the next pair,
		// bringing the count to 4.
		Step(300);
		Assert.Equal(2, spawner.spawnedEnemies.Count);
		StepUntil(() => !anim.GetBool("isPlayerClose"), 40);
		StepUntil(() => spawner.spawnedEnemies.Count == 4, 90);

		// At 20 units it goes back to roaming with its agent on, not heading for the player, and
		// closed.
		Near(player, roller, -20);
		Step(2);
		Assert.True(agent.enabled);
		Assert.NotEqual(player.transform.position, agent.destination);
		Assert.False(anim.GetBool("isPlayerClose"));
		// Back at 8 it stops again, holds at 4 bubbles for 60 steps, then reaches 6.
		Near(player, roller, -8);
		StepUntil(() => !agent.enabled, 120);
		Step(60);
		Assert.Equal(4, spawner.spawnedEnemies.Count);
		StepUntil(() => spawner.spawnedEnemies.Count == 6, 300);
	}

	[Fact]
	public void SqlRoamsChasesAndStrikesWithTheTailOnlyDuringItsAttack()
	{
		Player player = Arena();
		Collider tail = null;
		Enemy sql = Foe<Enemy, SQL_AI>("Sql", Home, ai =>
		{
			// The tail is a child box 1.2 units in front of the body, used as the AI's
			// tailCollider.
			GameObject t = Make("Tail", new Vector3(0, 0, 1.2f), ai.gameObject);
			ai.tailCollider = tail = Box(t, new Vector3(1, 1, 1.5f), true);
			t.AddComponent<SQL_TailCollider>().parent = ai.transform;
			ai.damage = 10;
			ai.wanderRadius = 3;
		});
		Animator anim = sql.GetComponent<Animator>();
		NavMeshAgent agent = sql.GetComponent<NavMeshAgent>();
		// The SQL stays idle with its tail off for 30 steps, then roams on the radius-3 circle at
		// ground height.
		Step(30);
		Assert.False(anim.GetBool("isMoving") || tail.enabled);
		Step(40);
		Assert.True(anim.GetBool("isMoving"));
		Roams(agent);
		Assert.Equal(0f, agent.destination.y);

		Near(player, sql, -8);
		Step(2);
		Assert.Equal(player.transform.position, agent.destination);
		// When the attack starts, the agent and movement are off and the tail is on; the hit of 10
		// lands two steps later.
		StepUntil(() => anim.GetBool("isAttacking"), 200);
		Assert.Equal(100f, player.CurHealth);
		Assert.False(agent.enabled || anim.GetBool("isMoving"));
		Assert.True(tail.enabled);
		Step(2);
		Assert.Equal(90f, player.CurHealth);
		// The attack lasts more than 50 steps, then ends within 15 with the agent back on, the
		// tail off and no second hit.
		Step(50);
		Assert.True(anim.GetBool("isAttacking"));
		StepUntil(() => !anim.GetBool("isAttacking"), 15);
		Assert.True(agent.enabled && !tail.enabled);
		Assert.Equal(90f, player.CurHealth);
	}

	[Fact]
	public void SuitThrowsItsOrbFromItsLeftHandAndTakesItBack()
	{
		Player player = Arena();
		Suit_AI suit = null;
		Enemy body = Foe<Enemy, Suit_AI>("Suit", Home, ai =>
		{
			suit = ai;
			// The orb starts inactive as a child of the left hand at local (0, -0.15, 0.1), and
			// its box is the AI's tailCollider.
			ai.LeftHand = Make("LeftHand", new Vector3(-0.4f, 0.8f, 0.3f), ai.gameObject).transform;
			GameObject o = Make("Orb", new Vector3(0, -0.15f, 0.1f), ai.LeftHand.gameObject);
			o.SetActive(false);
			ai.tailCollider = Box(o, Vector3.one * 0.3f, true);
			OrbAI orbAi = o.AddComponent<OrbAI>();
			orbAi.suitAI = ai;
			orbAi.damage = 10;
			orbAi.inPlayerRange = 1;
			ai.attackRange = 4;
			ai.wanderRadius = 3;
		});
		GameObject orb = suit.tailCollider.gameObject;
		Animator anim = body.GetComponent<Animator>();
		NavMeshAgent agent = body.GetComponent<NavMeshAgent>();
		// In hand means the orb is inactive, parented to the left hand and at its starting local
		// offset.
		System.Action inHand = () => Assert.True(!orb.activeSelf && orb.transform.parent == suit.LeftHand && orb.transform.localPosition == new Vector3(0, -0.15f, 0.1f));
		// The suit walks at speed 2 while roaming and runs at 6 once the player is 8 away.
		Step(70);
		Assert.True(anim.GetBool("isWalking"));
		Assert.Equal(2f, agent.speed);

		Near(player, body, -8);
		Step(2);
		Assert.True(anim.GetBool("isRunning"));
		Assert.Equal(6f, agent.speed);
		// Throw sequence: the agent goes off, the orb stays hidden for 20 steps, shows in the hand
		// 15 steps later, then moves onto the body 35 steps after that.
		StepUntil(() => anim.GetBool("isAttacking"), 120);
		Assert.False(agent.enabled);
		Step(20);
		inHand();
		Step(15);
		Assert.True(orb.activeSelf && orb.transform.parent == suit.LeftHand);
		Step(35);
		Assert.Equal(body.transform, orb.transform.parent);
		Assert.Equal(100f, player.CurHealth);
		// The orb hits for 10, then returns to the hand with the agent on again.
		StepUntil(() => player.CurHealth < 100, 60);
		Assert.Equal(90f, player.CurHealth);
		inHand();
		Assert.True(agent.enabled);

		Step(2);
		StepUntil(() => anim.GetBool("isAttacking"), 200);
		Step(70);
		// With the player moved 15 along x the orb misses, stays out for 160 steps and returns
		// within 20 more without any damage.
		player.transform.position += new Vector3(15, 0, 0);
		Step(160);
		Assert.True(orb.activeSelf);
		Step(20);
		inHand();
		Assert.Equal(90f, player.CurHealth);

		Near(player, body, -6);
		StepUntil(() => anim.GetBool("isAttacking"), 200);
		Step(70);
		Assert.Equal(body.transform, orb.transform.parent);
		// A killing hit puts the orb straight back in the hand and disables the AI.
		body.TakeDamage(1000);
		inHand();
		Assert.False(suit.enabled);
	}

	[Fact]
	public void TrojanIdlesAsAServerMovesAsATrojanAndChasesAsAHuman()
	{
		Player player = Arena();
		Enemy trojan = Foe<Enemy, TrojanAI>("Trojan", Home, ai =>
		{
			ai.gameObject.AddComponent<MeshFilter>();
			ai.TrojanMesh = Shape("Trojan");
			ai.HumanMesh = Shape("Human");
			ai.ServerMesh = Shape("Server");
			ai.wanderRadius = 3;
			ai.inPlayerRange = 6;
			ai.damage = 10;
		});
		MeshFilter look = trojan.GetComponent<MeshFilter>();
		NavMeshAgent agent = trojan.GetComponent<NavMeshAgent>();
		// The trojan starts with the Trojan mesh while roaming, then becomes a Server that stays
		// put for 100 steps, then turns back into a Trojan.
		Step(3);
		Assert.Equal("Trojan", look.mesh.name);
		Roams(agent);
		StepUntil(() => look.mesh.name == "Server", 120);
		Vector3 at = trojan.transform.position;
		Step(100);
		Assert.Equal("Server", look.mesh.name);
		Assert.Equal(at, trojan.transform.position);
		StepUntil(() => look.mesh.name == "Trojan", 30);

		// Five units is inside inPlayerRange 6, so it turns Human, chases, and hits for 10 from
		// within 2.
		Near(player, trojan, -5);
		Step(2);
		Assert.Equal("Human", look.mesh.name);
		Assert.Equal(player.transform.position, agent.destination);
		Assert.Equal(100f, player.CurHealth);
		StepUntil(() => player.CurHealth < 100, 120);
		Assert.Equal(90f, player.CurHealth);
		Assert.True(Gap(trojan, player) < 2);
	}

	[Fact]
	public void BridgeOpensForTheBossClosesBehindItAndCarriesThePlayer()
	{
		// The player starts at x -3, where the left mid piece is, and the bridge's box covers 4 by
		// 4 around (0, 10).
		Player player = Arena(-3, 0);
		BridgeController bridge = Make("Bridge", new Vector3(0, 1, 10)).AddComponent<BridgeController>();
		Box(bridge.gameObject, new Vector3(4, 2, 4), true);
		// Mid pieces start at 3 times the side and far pieces at 6 times it; the offsets are 2 and
		// 4, so an open bridge would put them near 5 and 10.
		System.Func<int, BridgePiece> piece = side =>
		{
			BridgePiece p = Make("Piece").AddComponent<BridgePiece>();
			p.midPiece = Make("Mid", new Vector3(3 * side, 0, 0));
			p.farPiece = Make("Far", new Vector3(6 * side, 0, 0));
			p.midOffset = new Vector3(2 * side, 0, 0);
			p.farOffset = new Vector3(4 * side, 0, 0);
			return p;
		};
		bridge.L_BridgePiece = piece(-1);
		bridge.R_BridgePiece = piece(1);
		Transform left = bridge.L_BridgePiece.midPiece.transform, right = bridge.R_BridgePiece.midPiece.transform, far = bridge.L_BridgePiece.farPiece.transform;
		Box(left.gameObject, new Vector3(2, 3, 2), true);
		left.gameObject.AddComponent<BridgeMover>();
		// The object is named BruteForce and starts 20 units beyond the bridge; with it away, the
		// left piece stays at -3.
		GameObject boss = Make("BruteForce", new Vector3(0, 1, 30));
		Box(boss, Vector3.one);
		Step(10);
		Assert.Equal(-3f, left.position.x);

		// With it inside the box, after 120 steps the mid pieces approach 5, the far piece
		// approaches 10, and the player moves along with the left piece.
		boss.transform.position = new Vector3(0, 1, 10);
		Step(120);
		Assert.InRange(left.position.x, -4.9f, -4.6f);
		Assert.InRange(right.position.x, 4.6f, 4.9f);
		Assert.InRange(far.position.x, -9.8f, -9.2f);
		Assert.Equal(left.position.x, player.transform.position.x, 1);

		// Once it leaves, the pieces return to within 0.1 of 3, carrying the player back.
		boss.transform.position = new Vector3(0, 1, 30);
		Step(300);
		Assert.InRange(left.position.x, -3.1f, -3);
		Assert.InRange(right.position.x, 3, 3.1f);
		Assert.Equal(left.position.x, player.transform.position.x, 1);
	}
}
