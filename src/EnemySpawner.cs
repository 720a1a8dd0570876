/*
 * Spawns copies of one prefab at this position on a random interval between spawnIntervalMin and
 * spawnIntervalMax, capped at spawnLimit live instances tracked in spawnedEnemies.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemySpawner : MonoBehaviour {

public GameObject enemy;

public float spawnIntervalMin = 10.0f;
public float spawnIntervalMax = 20.0f;
float timer;
float randomizedTime;

public int spawnLimit = 5;
public List<GameObject> spawnedEnemies;

public bool spawnOnStart = true;

void Start()
{
	randomizedTime = ResetRandom();
	// Replaces any list assigned in the inspector, so tracking always starts empty.
	spawnedEnemies = new List<GameObject>();
	
	if(spawnOnStart)
	{
		SpawnEnemy(Vector3.zero);
	}
}

void Update()
{
	if(timer >= randomizedTime)
	{
		if(spawnedEnemies.Count < spawnLimit)
		{
			SpawnEnemy(Vector3.zero);
		}
		
		timer = 0.0f;
		randomizedTime = ResetRandom();
	}
	else
	{
		timer += Time.deltaTime;
		
		// Destroyed enemies compare equal to null. At most one is removed per frame, and the loop
		// breaks because the list has just changed.
		foreach(GameObject enemy in spawnedEnemies)
		{
			if(enemy == null)
			{
				spawnedEnemies.Remove(enemy);
				break;		
			}
		}
		
	}
}

public void SpawnEnemy(Vector3 offset)
{
	GameObject newEnemy = Instantiate(enemy, transform.position + offset, enemy.transform.rotation) as GameObject;
	
	spawnedEnemies.Add(newEnemy);
}

float ResetRandom()
{
	return Random.Range(spawnIntervalMin, spawnIntervalMax);	
}

}
