/*
 * Scene-navigation and pause handlers for UI buttons. Every load method first sets Time.timeScale
 * to 1, since the scale persists across loads and a scene opened from the pause menu would
 * otherwise start frozen. Some also clear saved progress or score totals on the singletons before
 * loading. Pause toggles the menu and the time scale.
 */
using UnityEngine;

public class GUINotifyController : MonoBehaviour {

	public GameObject pauseMenu;
	
	private bool paused = false;
	
	public void GoToTutorialAnimation() {
		Time.timeScale = 1.0f;
		Application.LoadLevel("TutorialAnimation");
	}

	public void GoToWaterfall() {
		Time.timeScale = 1.0f;
		Application.LoadLevel("Waterfall");
	}

	public void GoToAardvark() {
		Time.timeScale = 1.0f;
		Application.LoadLevel("Aardvark");
	}

	public void GoToHelix() {
		Time.timeScale = 1.0f;
		Application.LoadLevel("Helix");
	}

	public void GoToDarkLord() {
		Time.timeScale = 1.0f;
		Application.LoadLevel("DarkLord");
	}

	public void GoToChinchilla() {
		Time.timeScale = 1.0f;
		Application.LoadLevel("Chinchilla");
	}

	public void GoToFailure() {
		Time.timeScale = 1.0f;
		Application.LoadLevel("Failure");
	}

	public void GoToSuccess() {
		Time.timeScale = 1.0f;
		Application.LoadLevel("Success");
	}

	public void GoToSuccessFinal() {
		Time.timeScale = 1.0f;
		Application.LoadLevel("SuccessFinal");
	}

	public void GoToLeaderboard() {
		Time.timeScale = 1.0f;
		Application.LoadLevel("Leaderboard");
	}

	/// <summary>
	/// Clears the highest completed level and both score totals. GoToHub, by contrast, clears only
	/// SessionScore.
	/// </summary>
	public void GoToStart() {
		Time.timeScale = 1.0f;

		if (ProgressHandler.instance != null)
			ProgressHandler.SetHighestLevelCompleted(0);

		if (ParseInitializerSingleton.instance != null)
		{
			ParseInitializerSingleton.instance.SessionScore = 0;
			ParseInitializerSingleton.instance.AllPreviousSessionScores = 0;
		}

		Application.LoadLevel("Start");
	}
	
	public void GoToPreKCE() {
		Time.timeScale = 1.0f;
		Application.LoadLevel("PreKCE");
	}

	public void GoToCharacter() {
		Time.timeScale = 1.0f;
		Application.LoadLevel("Character");
	}

	public void GoToKCE() {
		Time.timeScale = 1.0f;
		Application.LoadLevel("KCE");
	}
	
	public void GoToHub() {
		Time.timeScale = 1.0f;

		if (ParseInitializerSingleton.instance != null)
			ParseInitializerSingleton.instance.SessionScore = 0;

		Application.LoadLevel("juniperHub");
	}
	
	public void Pause() {
		paused = !paused;
		
		if (pauseMenu != null)
			pauseMenu.SetActive(paused);
		
		// The time scale flips from its own current value, not from paused: 0 becomes 1, and
		// anything else becomes 0.
		Time.timeScale = (Time.timeScale == 0.0f) ? 1.0f : 0.0f;
	}
	
	public void Restart() {
		Time.timeScale = 1.0f;

		if (ParseInitializerSingleton.instance != null)		
			ParseInitializerSingleton.instance.SessionScore = 0;

		// Clears SessionScore but keeps AllPreviousSessionScores before loading MoviePlayer.
		Application.LoadLevel("MoviePlayer");
	}

	public void GoToHighScores() {
		Time.timeScale = 1.0f;
		Application.LoadLevel("HighScores");
	}

	public void GoToHowToPlay() {
		Time.timeScale = 1.0f;
		Application.LoadLevel("HowToPlay");
	}

	/// <summary>
	/// Resets more than GoToStart does: it also calls ResetSessionScores and clears BackFromLevel.
	/// </summary>
	public void GoToHomeScreen()
	{
		Time.timeScale = 1.0f;
		
		if (ProgressHandler.instance != null)
			ProgressHandler.SetHighestLevelCompleted(0);
		
		if (ParseInitializerSingleton.instance != null)
		{
			ParseInitializerSingleton.instance.ResetSessionScores();
			ParseInitializerSingleton.instance.BackFromLevel = false;
			ParseInitializerSingleton.instance.AllPreviousSessionScores = 0;
		}
		
		Application.LoadLevel("HomeScreen");
	}

	public void GoToMoreInfo() {
		Application.OpenURL ("http://www.game-info.example");
	}

	/// <summary>
	/// Each flag is inverted on the one instance FindObjectOfType returns, so the two stay matched
	/// only if they started equal.
	/// </summary>
	public void ToggleOneHandMode() {
		FiringControls firingControls = (FiringControls)FindObjectOfType(typeof(FiringControls));
		firingControls.oneHandMode = !firingControls.oneHandMode;

		MobileControls mobileControls = (MobileControls)FindObjectOfType(typeof(MobileControls));
		mobileControls.oneHandMode = !mobileControls.oneHandMode;
	}
}
