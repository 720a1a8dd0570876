/*
 * Scene-based tests build a floor, a HUD, a player and enemies, then call Step and check how
 * enemies behave. They cover a static chaser waking and closing in, activation range switching an
 * enemy's components, spawner caps and point spawns, and overkill scoring. Each test sets
 * component fields before its first Step, then moves the player or deals damage between further
 * steps.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : Scene
{
	[Fact]
	public void ChaserWakesWhenThePlayerComesInRangeThenClosesInAndHurtsThem()
	{
		Floor();
		Hud();
		Player player = PlayerAt();
		// The chaser starts 6 units out with inPlayerRange 4, so it must stay put. Moving the
		// player to (0,1,3) brings it about 3 units away, which should wake it, let it deal damage
		// and push the player back.
		Enemy enemy = Foe<Enemy, BasicAI>("Virus", new Vector3(0, 0.5f, 6), ai => { ai.isStatic = true; ai.inPlayerRange = 4; ai.damage = 5; });
		BasicAI chaser = enemy.GetComponent<BasicAI>();
		Step(30);
		Assert.True(chaser.isStatic);
		Assert.Equal(6f, enemy.transform.position.z);

		player.transform.position = new Vector3(0, 1, 3);
		Step(30);
		Assert.False(chaser.isStatic);
		Assert.True(player.CurHealth < 100);
		Assert.True(player.transform.position.z < 3, "pushed away from the chaser");
		Assert.True(enemy.transform.position.z < 6, "moved toward the player");
	}

	[Fact]
	public void EnemyRunsOnlyWhileThePlayerIsWithinActivationRange()
	{
		Floor();
		Hud();
		Player player = PlayerAt();
		Enemy enemy = Foe<Enemy, NavMeshAI>("Worm", new Vector3(0, 0.5f, 25));
		// EnemyActionController is expected to switch off the AI, the Enemy, its Animator and its
		// NavMeshAgent while the player is far from z 25. It should turn all four back on once the
		// player stands about 15 units away at z 10.
		enemy.gameObject.AddComponent<EnemyActionController>();
		Step();
		Assert.False(enemy.GetComponent<NavMeshAI>().enabled);
		Assert.False(enemy.enabled);
		Assert.False(enemy.GetComponent<Animator>().enabled);
		Assert.False(enemy.GetComponent<NavMeshAgent>().enabled);

		player.transform.position = new Vector3(0, 1, 10);
		Step();
		Assert.True(enemy.GetComponent<NavMeshAI>().enabled && enemy.enabled);
		Assert.True(enemy.GetComponent<Animator>().enabled && enemy.GetComponent<NavMeshAgent>().enabled);
	}

	[Fact]
	public void SpawnersKeepUpToTheirLimitOfLiveSpawnsAndSpawnPointsOnlyNearThePlayer()
	{
		Floor();
		Player player = PlayerAt();
		GameObject bug = Engine.Asset(new GameObject("Bug")), worm = Engine.Asset(new GameObject("Worm"));
		// Both prefabs carry the Enemy tag because spawnedAtPoint finds point spawns only through
		// that tag.
		bug.tag = worm.tag = "Enemy";
		EnemySpawner spawner = Make("Nest", new Vector3(5, 0.5f, 5)).AddComponent<EnemySpawner>();
		spawner.enemy = bug;
		// With min and max both 1 the interval has no spread, so spawn counts at fixed step counts
		// are predictable.
		spawner.spawnIntervalMin = spawner.spawnIntervalMax = 1;
		spawner.spawnLimit = 2;
		SpawnPoint point = Make("Portal", new Vector3(40, 0.5f, 0)).AddComponent<SpawnPoint>();
		point.spawnableEnemies = new System.Collections.Generic.List<GameObject> { bug, worm };
		point.spawnParticle = Particle();
		point.spawnIntervalMin = point.spawnIntervalMax = 1;
		// The first spawn is expected on the very first step, placed exactly at the spawner.
		Step();
		Assert.Single(spawner.spawnedEnemies);
		Assert.Equal(new Vector3(5, 0.5f, 5), spawner.spawnedEnemies[0].transform.position);
		Step(130);
		Assert.Equal(2, spawner.spawnedEnemies.Count);
		// After one spawn is destroyed, the list should refill to 2 with no destroyed entries
		// left. The limit counts live spawns only.
		Object.Destroy(spawner.spawnedEnemies[0]);
		Step(70);
		Assert.Equal(2, spawner.spawnedEnemies.Count);
		Assert.All(spawner.spawnedEnemies, e => Assert.True(e != null));

		// The point spawned once, a second after its start, though the player is out of its range.
		System.Func<int> spawnedAtPoint = () => System.Array.FindAll(GameObject.FindGameObjectsWithTag("Enemy"), g => g.transform.position.x > 30).Length;
		Assert.Equal(1, spawnedAtPoint());
		Assert.NotNull(GameObject.Find("Spark(Clone)"));
		// At x 35 the player is 5 units from the point at x 40, which should let it spawn again
		// within 200 steps.
		player.transform.position = new Vector3(35, 1, 0);
		Step(200);
		Assert.True(spawnedAtPoint() >= 2);
	}

	[Fact]
	public void OverkillScoresOnlyTheHealthLeftAndChinchillaKillsLeaveTheCount()
	{
		// In the Chinchilla level a 20-health enemy takes 30 damage. Only the 20 it had should
		// score, and the kill should leave the count label at 1.
		Application.LoadLevel("Chinchilla");
		Step();
		Make("Parse").AddComponent<ParseInitializerSingleton>();
		Hud();
		PlayerAt();
		Enemy enemy = Foe<Enemy, BasicAI>("Virus", new Vector3(0, 0.5f, 20), ai => ai.isStatic = true);
		enemy.maxHealth = 20;
		Step();
		enemy.TakeDamage(30, Vector3.zero);
		Assert.Equal(0, enemy.CurHealth);
		Assert.Equal("20", GameObject.Find("GameScore").GetComponent<UILabel>().text);
		Assert.Equal("1 THREATS REMAINING", GameObject.Find("EnemyCount").GetComponent<UILabel>().text);
	}
}
