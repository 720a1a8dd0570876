/*
 * Boss enemy that mirrors its health on a UI bar and, on death, records progress and schedules the
 * final success screen.
 */
using UnityEngine;

public class BruteForceEnemy : Enemy {

public UIPlayTween tween;

public UIProgressBar bossBar;
public TweenColor lowHealthTween;

private bool triggered = false;

public float levelLoadDelay = 3.0f;

	public override void TakeDamage(float damage, Vector3 push)
	{
		base.TakeDamage(damage, push);
		
		// The bar shows the health fraction: at 20 of 100 health it is 0.2, which also enables the
		// low-health tween.
		float progressValue = curHealth / maxHealth;
		bossBar.value = progressValue;
		
		if(progressValue <= 0.25f)
		{
			if(!lowHealthTween.enabled)
			{
				lowHealthTween.enabled = true;
			}
		}
	}

protected override void Death()
{
	base.Death();
	tween.Play(true);
	
	ProgressHandler.SetHighestLevelCompleted(0);
	
	// Called by method name after levelLoadDelay seconds, so renaming LoadSuccessFinalScreen
	// breaks this call.
	Invoke("LoadSuccessFinalScreen", levelLoadDelay);
}

void LoadSuccessFinalScreen()
{
	Player player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
	if(player != null)
	{
		player.LoadSuccessFinal();
	}
}

}
