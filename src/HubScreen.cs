/*
 * Chooses the screen material from level progress. For example, with highest completed 2, level 4
 * shows accessDenied, levels up to 2 show levelSecure, and level 3 keeps its own.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class HubScreen : MonoBehaviour {

public int level;

public Material accessDenied;
public Material levelSecure;

void Start()
{
	if(ProgressHandler.instance.highestLevelCompleted + 1 < level)
	{
		GetComponent<MeshRenderer>().material = accessDenied;
	}
	else if(ProgressHandler.instance.highestLevelCompleted + 1 > level)
	{
		GetComponent<MeshRenderer>().material = levelSecure;
	}
}

}
