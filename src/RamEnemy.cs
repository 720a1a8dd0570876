using UnityEngine;

public class RamEnemy : Enemy 
{
	bool invincible;
	
	public override void TakeDamage(float damage, Vector3 push)
	{
		// Any hit makes this AI aggro; the damage is taken only while it is not invincible.
		ai.Agro();
		if(!invincible)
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
