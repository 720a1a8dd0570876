using UnityEngine;

public class RamEnemy : Enemy 
{
	bool invincible;
	
	public override void TakeDamage(float damage, Vector3 push)
	{
		// Any hit makes this AI aggro before normal damage handling.
		ai.Agro();
		base.TakeDamage(damage, push);
	}	
	
	public void SetInvincible(bool invincible)
	{
		this.invincible = invincible;
	}
	
	protected override void ReactToDamage(float damage, Vector3 push)
	{
		ai.Agro();
		base.ReactToDamage(damage, push);
	}
}
