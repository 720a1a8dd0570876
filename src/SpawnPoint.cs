/*
 * Spawns random prefabs from spawnableEnemies while the player is within spawnWithinRange, and the
 * interval timer runs only in range. When a spawn is due and fewer than spawnLimit tracked enemies
 * exist, SpawnEnemy runs 1 second later through Invoke. It shows spawnParticle for 5 seconds and
 * adds the new instance to spawnedEnemies. Destroyed instances are pruned between spawns.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnPoint : MonoBehaviour {

public GameObject spawnParticle;

public List<GameObject> spawnableEnemies;

Transform playerLocation;

public bool spawnOnStart = true;
public float spawnIntervalMin = 10.0f;
public float spawnIntervalMax = 20.0f;
float timer;
float randomizedTime;

public int spawnLimit = 5;
public float spawnWithinRange = 10.0f;
List<GameObject> spawnedEnemies;

void Start()
{
	playerLocation = GameObject.Find("Player").transform;
	randomizedTime = Random.Range(spawnIntervalMin, spawnIntervalMax);
	spawnedEnemies = new List<GameObject>();
	
	if(spawnOnStart)
	{
		// Invoke calls SpawnEnemy by name one second later.
		Invoke("SpawnEnemy", 1.0f);
	}
}

void Update()
{
	{
		// Uses the true distance, so spawnWithinRange is in world units, matching the gizmo
		// radius.
		if((transform.position - playerLocation.position).magnitude < spawnWithinRange)
		{
			if(timer >= randomizedTime)
			{
				if(spawnedEnemies.Count < spawnLimit)
				{
					Invoke("SpawnEnemy", 1.0f);
				}
				
				timer = 0.0f;
				randomizedTime = Random.Range(spawnIntervalMin, spawnIntervalMax);
			}
			else
			{
				if(spawnedEnemies.Count > 0)
				{
					// Nulls are collected first and removed afterwards, because removing items
					// inside foreach would invalidate the enumerator.
					List<GameObject> killedEnemies = new List<GameObject>();
					
					foreach(GameObject enemy in spawnedEnemies)
					{
						if(enemy == null)
						{
							killedEnemies.Add(enemy);		
						}
					}
					
					if(killedEnemies.Count > 0)
					{
						foreach(GameObject enemy in killedEnemies)
						{
							spawnedEnemies.Remove(enemy);
						}
					}
				}
			}
			
			// Also runs right after a reset, so each new interval starts one frame in.
			timer += Time.deltaTime;
		}
	}
}



public void SpawnEnemy()
{
	int spawnableCount = spawnableEnemies.Count;
	
	if(spawnableCount > 0)
	{
		Destroy(Instantiate(spawnParticle, transform.position, spawnParticle.transform.rotation), 5);
		
		// The integer range excludes spawnableCount, so every index drawn is valid.
		int randEnemy = Random.Range(0, spawnableCount);
		
		GameObject chosenSpawn = spawnableEnemies[randEnemy];
		
		GameObject newEnemy = Instantiate(chosenSpawn, transform.position, chosenSpawn.transform.rotation) as GameObject;
		
		spawnedEnemies.Add(newEnemy);
	}
}

void OnDrawGizmos()
{
	Gizmos.DrawWireSphere(transform.position, spawnWithinRange);
}

}
