using UnityEngine;

public class OrbAI : BasicAI 
{

	public Suit_AI suitAI; // Once set via the container, will allow AI resets when orb hits here.

	protected override void Start()
	{
		base.Start();
		// Falls back to the parent's Suit_AI when none was assigned.
		if(suitAI == null && transform.parent != null) 
			suitAI = transform.parent.GetComponent<Suit_AI>();
	}

	// Overriden protected functions
	protected override void ActionAtPlayer ()
	{
		base.ActionAtPlayer();
		if(suitAI != null)
		{
			// Lets the suit that threw this orb recover once the orb reaches the player.
			suitAI.ResetOrb();
		}

	}


}
