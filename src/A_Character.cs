using UnityEngine;

/// <summary>
/// Base class describing a basic in-game character.
/// Characters implement top level behaviors such as when they take damage or die.
/// Each custom Character extends this class and provides implementations for ReactToDamage() and Death().
/// </summary>
public abstract class A_Character : MonoBehaviour {

	/// <summary>
	/// Health is reset to this in Start, so later edits to maxHealth do not change current health.
	/// </summary>
	public float maxHealth = 100.0f;
	public AudioClip[] AudioClips;
	
	// Character current health.
	protected float curHealth;
	
	private AudioSource m_Speaker;
	
	// AudioSource helper.
	protected AudioSource Speaker
	{
		get
		{
			// Looked up on first use and cached. With no AudioSource attached it stays null, the
			// lookup repeats on each access, and PlaySound does nothing.
			if(m_Speaker == null)
			{
				m_Speaker = GetComponent<AudioSource>();
			}
			return m_Speaker;
		}
	}

	// Must be called by subclass via base.Start().
	protected virtual void Start () {
		curHealth = maxHealth;
	}

	// Character will play an audioclip at provided index.
	public void PlaySound(uint audioIndex)
	{
		// Out-of-range indices are ignored. A clip that is still playing is cut off, never
		// overlapped.
		if(Speaker != null && AudioClips != null && AudioClips.Length > audioIndex)
		{
			if(Speaker.isPlaying)
			{
				Speaker.Stop();
			}
			Speaker.clip = AudioClips[audioIndex];
			Speaker.Play();
		}
	}
	
	// Character takes damage amount. Damages character and pushes character in push direction.
	public virtual void TakeDamage(float damage, Vector3 push=default(Vector3))
	{
		// Damage is dropped whenever time is paused or scaled, not only at zero.
		if(Time.timeScale == 1.0f)
		{
			// Apply damage.
			float damageTaken = (curHealth > damage) ? damage : curHealth;
			// ReactToDamage gets the amount capped at remaining health: 30 damage at 20 health
			// reports 20, and health is then clamped to 0.
			curHealth -= damage;
			ReactToDamage(damageTaken, push);
			
			// Trigger Death state if out of health.
			if(curHealth <= 0)
			{
				curHealth = 0.0f;
				Death();
			}
		}
	}
	
	protected abstract void ReactToDamage(float damage, Vector3 push);
	protected abstract void Death();
	
	// Access to the character current health.
	public float CurHealth
	{
		get { return curHealth; }
	}
}
