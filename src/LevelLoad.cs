/*
 * Loads the next scene after a half-second delay, taking its name from ProgressHandler when none
 * is set, and shows asynchronous load progress on a UISlider.
 */
using UnityEngine;
using System.Collections;

public class LevelLoad : MonoBehaviour {

	public enum LoadType
	{
		Synchronous,
		Asynchronous
	}

	public LoadType loadType;
	public string nextScene;
	public UISlider slider;
	private AsyncOperation async;
  
	// Use this for initialization
	void Start () {
    // An empty nextScene falls back to the name stored by ProgressHandler.SetNewLevelTransition.
    if (nextScene == string.Empty)
      if (ProgressHandler.instance != null)
        nextScene = ProgressHandler.instance.nextSceneName;
    
    if (loadType == LoadType.Asynchronous)
			StartCoroutine(LoadALevel(nextScene, 0.5f));
		else if (loadType == LoadType.Synchronous)
			StartCoroutine(LoadLevel(nextScene, 0.5f));
	}
	
	// Update is called once per frame
	void Update () {
		// Only LoadALevel sets async, so the slider follows progress from 0 to 1 only for
		// asynchronous loads.
		if (async != null) 
		{
			if (slider != null)
				slider.value = async.progress;
		}
	}
	
	IEnumerator LoadALevel (string levelName, float delay) {
		yield return new WaitForSeconds(delay);
		async = Application.LoadLevelAsync(levelName);
		if (slider != null)
			slider.enabled = true;
		yield return async;
	}
  
	IEnumerator LoadLevel (string levelName, float delay) {
		yield return new WaitForSeconds(delay);
		Application.LoadLevel(levelName);
	}
}
