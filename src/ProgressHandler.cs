/*
 * Keeps level progress and the next scene's name and loading-video path in one object that
 * survives scene loads, reached through static methods that do nothing or return false when no
 * instance exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProgressHandler : MonoBehaviour 
{
  public static ProgressHandler instance = null;
  
  [HideInInspector]
  public int highestLevelCompleted;
  
  [HideInInspector]
  public string nextSceneName;
  
  [HideInInspector]
  public string nextSceneVideoPath;
  
  private Dictionary<string, string> levelMovieNames;
  
	void Awake () 
	{
	  
    // The first instance becomes the singleton; any later copy, such as one in a reloaded scene,
    // destroys its own GameObject.
    if (instance == null)
    {
      instance = this;
      DontDestroyOnLoad(this);		
    }
    else
    {
      Destroy (gameObject);
    }
  }
  
  public static bool CanAccess(int level)
  {
    // Only the level right after the highest completed is open: with 2 completed, level 3 returns
    // true, while levels 2 and 4 return false.
    if (instance != null)
      return (instance.highestLevelCompleted + 1) == level;
    
      return false;
  }
  
  public static void SetHighestLevelCompleted(int level)
  {
    if (instance != null)
      instance.highestLevelCompleted = level;
  }
  
  public static void SetNewLevelTransition(string levelName)
  {
    if (instance != null)
    {
      instance.nextSceneName = levelName;
      // A level name missing from levelMovieNames throws KeyNotFoundException, after nextSceneName
      // has already been set.
      instance.nextSceneVideoPath = instance.levelMovieNames[levelName];
    }
  }
  
  public ProgressHandler()
  {
    nextSceneName = string.Empty;
    nextSceneVideoPath = string.Empty;
    
    levelMovieNames = new Dictionary<string, string>(); 
    
    levelMovieNames.Add("Aardvark", "Enemy_Loading/Nibbler_1mbps.mp4");
    levelMovieNames.Add("Waterfall", "Enemy_Loading/DDOS_1mbps.mp4");
    levelMovieNames.Add("DarkLord", "Enemy_Loading/Trojan_v02_1mbps.mp4");
    levelMovieNames.Add("Helix", "Enemy_Loading/Ramscraper_v02_1mbps.mp4");
    levelMovieNames.Add("Chinchilla", "Enemy_Loading/BruteForce_v02_1mbps.mp4");
  }
}
