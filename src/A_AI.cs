using UnityEngine;

/// <summary>
/// Abstract class for AI, should be overridden for specific AI
/// </summary>
public abstract class A_AI : MonoBehaviour {

	public float damage = 1.0f;
	public float pushStrength = 1.0f;
	public bool isStatic = false;

	protected Animator anim;

	protected Vector3 target;
	protected GameObject player;
	protected Enemy enemyScript;
	protected Vector3 startPosition;

	public float inTargetRange = 2.0f;
	public float inPlayerRange = 2.0f;


	/// <summary>
	/// Abstract method for moving the AI towards the target;
	/// </summary>
	protected abstract void MoveTowardTarget();
	
	/// <summary>
	/// Start is called once, and then run command;
	/// </summary>
	protected virtual void Start () {
		// Resolved once; if the player object is later replaced, this reference is not refreshed.
		player = GameObject.FindGameObjectWithTag("Player");
		// Starting target is the spawn point, so a subclass that never sets one sees itself
		// already in target range.
		target = transform.position;
		
		enemyScript = GetComponent<Enemy>();
		
		anim = GetComponent<Animator>();
		startPosition = transform.position;
	}
	
	/// <summary>
	/// Called once per frame. Checks if the player condition is true and if AI is not static, then
	/// based on conditionals act on the target and the player.
	/// </summary>
	protected virtual void Update () {
		// Being within player range wakes a static AI permanently; nothing here sets isStatic back
		// to true.
		if (CheckPlayerCondition())
			isStatic = false;
		
		// Runs even while static and before the target is used, so a grenade overwrites target
		// every frame and takes priority over whatever the subclass set before base.Update.
		CheckGrenade();
		
		if (!isStatic) {
			if (CheckTargetCondition())
				ActionAtTarget();
			else
				MoveTowardTarget();
					
			
			// Checked after moving, so the distance used is the one after this frame's step.
			if (CheckPlayerCondition())
				ActionAtPlayer();
		}
			
	}
	
	/// <summary>
	/// Draws lines from current position to the target.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.DrawLine(transform.position, target);
	}
	
	/// <summary>
	/// Based on distance to target, checks if the target condition is true or false.
	/// </summary>
	protected bool CheckTargetCondition()
	{
		return (target - transform.position).magnitude < inTargetRange;
	}
	
	/// <summary>
	/// Based on distance to player, checks if the player condition is true or false
	/// </summary>
	protected virtual bool CheckPlayerCondition()
	{
		// The collider check lets an AI without a collider never trigger the player action or wake
		// up.
		return collider != null && (player.transform.position - transform.position).magnitude < inPlayerRange;
	}
	
	/// <summary>
	/// Virtual method of A_AI, meant to be overridden in children classes.
	/// Finds player and decreases health
	/// </summary>
	protected virtual void ActionAtPlayer()
	{
		
		Player p = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
		// Knockback points from this AI to the player, scaled by pushStrength; damage is applied
		// every frame the player stays in range.
		if (p != null)
			p.TakeDamage(damage, (p.transform.position - transform.position).normalized * pushStrength);
	}
	
	/// <summary>
	/// Sets this AI to disabled.
	/// </summary>
	public virtual void DisableAI()
	{
		enabled = false;
	}
	
	/// <summary>
	/// Checks for grenade in scene, if there is one then make it the target;
	/// </summary>
	protected void CheckGrenade()
	{
		GameObject grenade = GameObject.FindGameObjectWithTag("Grenade");
		// Only the first object tagged Grenade is used; with none, target is left unchanged.
		target = grenade != null ? GameObject.FindGameObjectWithTag("Grenade").transform.position : target;
	}
	
	/// <summary>
	/// Public method for activating aggressing behaviour on AI. Can be easily overridden.
	/// </summary>
	public virtual void Agro()
	{
		
	}
	
	/// <summary>
	/// Meant to be overridden by children classes. Action to do when in target condition.
	/// </summary>
	protected virtual void ActionAtTarget() 
	{
		
	}
}
