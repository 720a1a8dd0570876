/*
 * Base behaviour for enemies. Start caches the AI and Animator and resets health, and
 * ReactToDamage reports damage to the player's score. Death turns off the AI, agent and colliders
 * and reports the kill. It then sets the Animator's isDead flag and waits for DeathAnimationEnd,
 * or goes straight to PixelDeath. PixelDeath swaps in the death material, lifts the body and fades
 * _DissolvePower before destroying the object. KillIt is a separate spin-and-burst routine, and
 * DeathWithoutDamage removes the enemy with none of these effects.
 */
using UnityEngine;
using System.Collections;

public class Enemy : A_Character {
	
public string displayName;

public GameObject RendererGameObject;

public ParticleSystem DeathParticleSystem;
public GameObject DissolveParticleSystem1;
public GameObject DissolveParticleSystem2;

public Material deathMaterial;

protected Animator anim;
protected A_AI ai;

protected GUIControlDisplay messageController;

/// <summary>
/// Finds the scene's GUIControlDisplay for kill messages, uses this object as the renderer holder
/// when none is set, and restores full health.
/// </summary>
protected override void Start()
{
	messageController = FindObjectOfType(typeof(GUIControlDisplay)) as GUIControlDisplay;
	
	if(RendererGameObject == null)
	{
		RendererGameObject = gameObject;
	}
	curHealth = maxHealth;
	ai = GetComponent<A_AI>();
	anim = GetComponent<Animator>();
}

/// <summary>
/// Any damage clears the AI's isStatic flag and adds the damage to the player's score, truncated to
/// an integer, so 12.7 damage scores 12.
/// </summary>
protected override void ReactToDamage(float damage, Vector3 push)
{	
	if(ai != null)
	{
		ai.isStatic = false;
	}
	
	Player player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
	if(player != null)
	{
		player.UpdateScore((int)damage);
	}
}

/// <summary>
/// Maps the attached AI component type to an audio category. The checks run in this order, the
/// first match wins, and NONE is returned when no listed AI is present.
/// </summary>
public virtual AudioEventEnemyType GetAudioEventEnemyType()
{
    if (this.GetComponent<RollerBallAI>() != null)
        return AudioEventEnemyType.DDOS;
    if (this.GetComponent<SQL_AI>() != null)
        return AudioEventEnemyType.SQL;
    if (this.GetComponent<Suit_AI>() != null)
        return AudioEventEnemyType.TROJAN;
    if (this.GetComponent<RamAI>() != null)
        return AudioEventEnemyType.RAMSCRAPER;
    if (this.GetComponent<MouseAI>() != null)
        return AudioEventEnemyType.NIBBLER;
    if (this.GetComponent<BruteForceAI>() != null)
        return AudioEventEnemyType.BRUTEFORCE;
    
    return AudioEventEnemyType.NONE;
}

/// <summary>
/// The order matters: the kill is reported, then the AI, agent and colliders are shut off before
/// the dissolve begins.
/// </summary>
protected override void Death()
{
    // The kill audio event is raised only when a Player is found and that Player has an audio
    // handler.
    Player player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    if (player != null && player.HasAudioEventHandler())
    {
        player.RaiseParametricAudioEvent(ParametricAudioEventType.KILLED, GetAudioEventEnemyType());
    }
        
    PlaySound(0);
	
	// Requires an A_AI on this object, unlike the agent below, which is checked for null.
	GetComponent<A_AI>().DisableAI();
	
	NavMeshAgent agent = GetComponent<NavMeshAgent>();
	if(agent != null)
	{
		agent.enabled = false;
	}
	
	// Colliders on this object and all its children are disabled so the dying body stops
	// registering contacts.
	foreach(Collider collider in GetComponentsInChildren<Collider>())
	{
		collider.enabled = false;
	}

	// Enemies with a BubbleAI are left out of the count. All others are subtracted by name from
	// the EnemyCount object.
	if(GetComponent<BubbleAI>() == null) {
		GameObject.Find("EnemyCount").GetComponent<GUIEnemyCount>().SubtractEnemy(this.name);
	}

	// Also removes the collider component attached to this object itself.
	Destroy(collider);
	
	messageController.AddNewMessage(displayName + " CONTROLLED.");
	
	// With an Animator, the dissolve waits for DeathAnimationEnd. Without one, it starts at once.
	Animator animator = GetComponent<Animator>();
	if (animator != null)
	{   
	    animator.SetBool("isDead", true);
	}
	else
	{
	    StartCoroutine(PixelDeath());
	}
}

/// <summary>
/// Matches the signature Unity uses for animation events and starts the dissolve when that event
/// fires.
/// </summary>
public void DeathAnimationEnd(AnimationEvent animEvent)
{
	StartCoroutine(PixelDeath());
}

/// <summary>
/// Phase one lasts about 1 second of unpaused time. Its particle is parented to the renderer so it
/// follows the body, and it is destroyed after 2 seconds.
/// </summary>
IEnumerator PixelDeath()
{
	RendererGameObject.renderer.material = deathMaterial;
	RendererGameObject.renderer.material.SetFloat("_DissolvePower", 1.0f);
	
	float secondsElapsed = 0.0f;
	float totalTime = 1.0f;
	
	GameObject deathParticle1 = Instantiate(DissolveParticleSystem1, RendererGameObject.transform.position, DissolveParticleSystem1.transform.rotation) as GameObject;
	Destroy(deathParticle1, totalTime * 2);
	deathParticle1.transform.parent = RendererGameObject.transform;
	
	Vector3 startPosition = transform.position;
	Vector3 endPosition = transform.position + new Vector3(0,1,0);
	
	// Each frame the body moves a Time.deltaTime fraction of the remaining distance toward a point
	// 1 unit up, so the rise slows near the top. Progress stops while Time.timeScale is 0.
	while(secondsElapsed <= totalTime)
	{
		if(Time.timeScale > 0.0f)
		{
			float t = secondsElapsed / totalTime;
			
			transform.position = Vector3.Lerp(transform.position, endPosition, Time.deltaTime);  
			            
			secondsElapsed += Time.deltaTime;              
		}
		yield return new WaitForEndOfFrame();
	}
	
	
	// Phase two lasts 2 seconds. t runs from 0 to 1.5, so _DissolvePower falls from 1 to about
	// -0.5. For example, at 1 second t is 0.75 and the power is 0.25.
	secondsElapsed = 0.0f;
	totalTime = 2.0f;

	GameObject deathParticle2 = Instantiate(DissolveParticleSystem2, RendererGameObject.transform.position, DissolveParticleSystem2.transform.rotation) as GameObject;
	Destroy(deathParticle2, totalTime);

	while(secondsElapsed <= totalTime)
	{
		if(Time.timeScale > 0.0f)
		{
			float t = secondsElapsed / totalTime * 1.5f;
			
			RendererGameObject.renderer.material.SetFloat("_DissolvePower", 1.0f-t);
			
			// Adds a small upward drift of sin(t)*0.01 each frame, not scaled by frame time.
			transform.position += new Vector3(0, Mathf.Sin(t) * 0.01f, 0);
			secondsElapsed += Time.deltaTime;	
		}
		yield return new WaitForEndOfFrame();
	}
	// The whole enemy is destroyed once the dissolve finishes.
	Destroy(gameObject);
}

/// <summary>
/// Runs three timed stages. First, a 0.5-second rise of 1 unit after switching to a light-blue
/// Diffuse material. Next, a 1-second rise with a 180-degree spin. Last, a particle burst with a
/// 0.5-second rise spinning from 180 to 540 degrees.
/// </summary>
IEnumerator KillIt()
{
	RendererGameObject.renderer.material.shader = Shader.Find("Diffuse");
	RendererGameObject.renderer.material.color = (Color.blue + Color.white) / 2.0f;
	
	float secondsElapsed = 0.0f;
	float totalTime = 0.5f;
	
	Vector3 startPosition = transform.position;
	Vector3 endPosition = transform.position + new Vector3(0,1,0);
	
	while(secondsElapsed <= totalTime)
	{
		float t = secondsElapsed / totalTime;
		
		transform.position = Vector3.Lerp(startPosition, endPosition, t);
		
		yield return new WaitForEndOfFrame();	
		
		secondsElapsed += Time.deltaTime;	
		
	}
	
	// Between the first and second stages, the EXPOSED audio event is raised when a Player with an
	// audio handler exists.
	Player player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
	if (player != null)
	if (player.HasAudioEventHandler())
	    player.RaiseSimpleAudioEvent(SimpleAudioEventType.EXPOSED);
	
	secondsElapsed = 0.0f;
	totalTime = 1.0f;
	
	startPosition = transform.position;
	endPosition = transform.position +new Vector3(0,1,0);
	// Spin angles are added to the rotation captured here, so both spin stages turn about the
	// original facing.
	Vector3 startRotation = transform.rotation.eulerAngles;
	
	float startAngle = 0f;
	float endAngle = 180f;
	
	while (secondsElapsed <= totalTime) 
	{		
		float t = secondsElapsed / totalTime;
		
		transform.position = Vector3.Lerp(startPosition, endPosition, t);		
		transform.rotation = Quaternion.Euler(startRotation + new Vector3(0, Mathf.Lerp(startAngle, endAngle, t), 0));
		yield return new WaitForEndOfFrame();
		
		secondsElapsed += Time.deltaTime;	
	}
	
	ParticleSystem ps = null;
	
	// Uses the configured particle prefab as a child, placed at the renderer's parent position
	// when the renderer is a separate object. Otherwise a default ParticleSystem is added to this
	// object.
	if (DeathParticleSystem != null) {
		ps = Instantiate(DeathParticleSystem, Vector3.zero, Quaternion.identity) as ParticleSystem;
        ps.transform.parent = transform;
        ps.transform.localPosition = (RendererGameObject && RendererGameObject != gameObject) ? transform.InverseTransformPoint(RendererGameObject.transform.parent.transform.position) : Vector3.zero;
		ps.transform.localRotation = Quaternion.Euler(new Vector3(-90, 0, 0));
	} else {
		ps = gameObject.AddComponent<ParticleSystem>();
	}
	ps.Play();
	
	secondsElapsed = 0.0f;
	totalTime = 0.5f;
	
	startPosition = transform.position;
	endPosition = transform.position +new Vector3(0,1,0);
	
	startAngle = 180f;
	endAngle = 540f;
	
	while (secondsElapsed <= totalTime) 
	{		
		float t = secondsElapsed / totalTime;
		
		transform.position = Vector3.Lerp(startPosition, endPosition, t);		
		transform.rotation = Quaternion.Euler(startRotation + new Vector3(0, Mathf.Lerp(startAngle, endAngle, t), 0));
		yield return new WaitForEndOfFrame();
		
		secondsElapsed += Time.deltaTime;	
	}
	
	// Hides the body, lets the particles play 0.5 seconds more, then stops any playing sound
	// before destroying the object.
	RendererGameObject.renderer.enabled = false;
	yield return new WaitForSeconds(0.5f);
	ps.Stop();
	
	if(Speaker != null && Speaker.isPlaying)
	{
		Speaker.Stop();
	}

	Destroy(gameObject);		
}

	/// <summary>
	/// Removes the enemy at once, with no score, kill count, message or effects.
	/// </summary>
	public void DeathWithoutDamage()
	{
		Destroy(collider);
		
		if(Speaker != null && Speaker.isPlaying)
		{
			Speaker.Stop();
		}
		
		Destroy(gameObject);
	}
}
