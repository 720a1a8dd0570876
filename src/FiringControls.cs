using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Locks onto the nearest unoccluded enemy inside the frustum trigger, turns the gun toward it and
/// labels it. Fires on touch or mouse input, or automatically in oneHandMode.
/// </summary>
public class FiringControls : MonoBehaviour
{
	[HideInInspector]
	public GameObject target;	// What are we locked on to? Set from Player

	public GunType gunType;									// What type of gun are we firing?
	public Texture2D jumpBtn, attackBtn;					// GUI Textures
	public Transform gunLocation;							// Where is the BulletSpawnerPoint located?
	public GameObject enemyLocatorGobj;						// Target Locator, an empty game object
	public SpriteRenderer enemyLocatorTextBG;				// Background for the Locator text
	public TextMesh enemyLocatorText;						// 3D TextMesh for Locator text, text is the name of enemy
	
	[HideInInspector]
	public bool oneHandMode;								// Auto Attack or Manual Attack

	bool autoFireOn = false;
	float widthScale;
	
	Color attackAlpha, jumpAlpha;
	GameObject Gun;
	A_Weapon weaponScript;

	string status;

	// Trigger Collider
	public FrustumCollider TriggerCollider;
	HashSet<Collider> ColliderSet;

	// Closest visible enemy among the colliders currently inside the trigger.
	Enemy Target
	{
		// Recomputed with fresh raycasts on every read, and both FixedUpdate and AutoFire read it.
		get
		{
			// Unity objects destroyed while inside the trigger compare equal to null. They are
			// pruned here so they are never dereferenced below.
			if (ColliderSet.Count > 0)
			{
				// get rid of released/destroyed colliders
				HashSet<Collider> liveSet = new HashSet<Collider>();
				foreach (Collider col in ColliderSet)
				{
					if (col != null) liveSet.Add(col);
				}
				ColliderSet = liveSet;
			}

			if (ColliderSet.Count > 0)
			{
				// Squared distance, compared against toTargetVector.sqrMagnitude.
				float closest = 999;
				Enemy nearest = null;
				foreach (Collider col in ColliderSet)
				{
					Enemy enemy = col.gameObject.GetComponent<Enemy>();
					if (enemy == null) continue;

					Vector3 targetPosition = (enemy.RendererGameObject != null) ? enemy.RendererGameObject.renderer.bounds.center : col.gameObject.transform.position;
					Vector3 toTargetVector = targetPosition - this.transform.position;
					// apply a raycast to collider to make sure it's not occluded
					// ignore layer 8 for the raycast
					RaycastHit hit;
		        	// Objects on layer 8 neither block the ray nor count as hits.
		        	int layerMask = 1 << 8;
		    	    layerMask = ~layerMask;
		        	// An enemy counts as visible only if its own collider is the first thing hit
		        	// within ENEMY_RAYCAST_LENGTH.
		        	if (Physics.Raycast(this.transform.position, toTargetVector, out hit, ENEMY_RAYCAST_LENGTH, layerMask) &&
		        		hit.collider == col) {
						if (toTargetVector.sqrMagnitude < closest) {
							closest = toTargetVector.sqrMagnitude;
							nearest = enemy;
						}
		        	}
				}
				return nearest;
			} else
			{
				return null;
			}
		}
	}

	void Awake()
	{
		if (gunType != GunType.NONE)
		{
			string path = string.Empty;
			
			switch (gunType)
			{
				case GunType.BULLET:
				{
					path = "Weapons/Gun/Gun";
					break;
				}
				case GunType.HOMING:
				{
					path = "Weapons/HomingMissileGun/HomingMissileGun";
					break;
				}
				case GunType.GRENADE:
				{
					path = "Weapons/GrenadeGun/GrenadeGun";
					break;
				}
				case GunType.MISSILE:
				{
					path = "Weapons/MissileGun/MissileGun";
					break;
				}
				case GunType.SPIN:
				{
					path = "Weapons/SpinGun/SpinGun";
					break;
				}
				default:
				{
					break;
				}
			}
		
			GameObject gunPrefab = Resources.Load(path, typeof(GameObject)) as GameObject;
			Gun = Instantiate(gunPrefab, gunLocation.transform.position, gunLocation.transform.rotation) as GameObject;
			Gun.transform.parent = transform;
			weaponScript = Gun.GetComponent<A_Weapon>();
		}
		
		
		// Layout assumes a 1024-wide screen: at 2048 wide, widthScale is 2 and a 64-pixel button
		// draws 128 pixels square. Height also uses widthScale, so the aspect is kept.
		widthScale = Screen.width/1024.0f;
		
		// 0.05 is the idle alpha that OnGUI fades back to.
		jumpAlpha = new Color(1.0f, 1.0f, 1.0f, 0.05f);
		attackAlpha = new Color(1.0f, 1.0f, 1.0f, 0.05f);
		
	}

	void Start()
	{
		if (TriggerCollider != null)
		{
			TriggerCollider.EnteredFrustum += EnterFrustumTrigger;
			TriggerCollider.ExitedFrustum += ExitFrustumTrigger;
		}
		ColliderSet = new HashSet<Collider>();
	}
	
	void FixedUpdate()
	{
		Vector3 forward = transform.forward;
		// If target isn't null, aim in direction.
		Enemy t = Target;
		if (t != null)
		{
			// autoFireOn allows only one AutoFire coroutine at a time and is cleared only when it
			// ends.
			if (oneHandMode && !autoFireOn && weaponScript != null)
			{
				autoFireOn = true;
				StartCoroutine(AutoFire());				// Fire shots constantly
			}
			
			// Gun look at target...
			Vector3 targetPosition = (t.RendererGameObject != null) ? t.RendererGameObject.renderer.bounds.center : t.gameObject.transform.position;
			// Aimed from the gun's position, at the enemy's render bounds centre when it has one.
			if (Gun != null)
				forward = targetPosition - Gun.transform.position;
			forward = forward.normalized;
			
			// Raise behind you event
			Player p = GetComponent<Player>();
			if (p.HasAudioEventHandler())
			{
				p.RaiseParametricAudioEvent(ParametricAudioEventType.BEHINDYOU, t.GetAudioEventEnemyType());
			}

			// Lock On Tracking
			enemyLocatorGobj.gameObject.SetActive(true);
			enemyLocatorGobj.transform.position = targetPosition;
			// put the text off to the side just a tad to the right of the player wrt his forward vector
			Vector3 textOffsetVector = transform.TransformDirection(new Vector3(ENEMY_TEXT_OFFSET, 0.0f, 0.0f));
			enemyLocatorText.gameObject.SetActive(true);
			enemyLocatorText.transform.position = targetPosition + textOffsetVector;
			enemyLocatorText.text = t.displayName;
			enemyLocatorTextBG.enabled = true;

		}else
		{
			enemyLocatorGobj.gameObject.SetActive(false);
			enemyLocatorText.gameObject.SetActive(false);
			enemyLocatorTextBG.enabled = false;
		}
		
		// Apply Gun Rotation
		Quaternion lookRotation = Quaternion.LookRotation(forward, Vector3.up);
		// Eases toward the aim at 5 × deltaTime per step instead of snapping. With no target it
		// returns to the player's forward.
		if (Gun != null)
			Gun.transform.rotation = Quaternion.Slerp(Gun.transform.rotation, lookRotation, 5.0f * Time.deltaTime);
	}
	
	// Started by FixedUpdate in one hand mode; fires while a target is locked.
	IEnumerator AutoFire()
	{
		// The timer starts at zero, so the first shot comes 0.1 s after lock-on, then one every
		// 0.1 s while a target exists.
		float timer = 0.0f;
		float limit = 0.1f;
		while (Target != null)
		{
			if (timer >= limit)
			{
				timer = 0.0f;
				weaponScript.Fire();
			}
			
			yield return new WaitForEndOfFrame();
			timer += Time.deltaTime;
		}
		autoFireOn = false;
	}
	
	//Manual Attack
	void Update()
	{
		// Manual input is ignored while time is paused or scaled, and in oneHandMode.
		if (Time.timeScale == 1.0f && !oneHandMode)
		{
			if (Input.touches.Length > 0)
			{
				foreach (Touch finger in Input.touches)
				{
					// Attack, Position
					if (finger.position.x > Screen.width * 0.5f)
					{
						if(finger.position.y < Screen.height/2 && weaponScript != null)
						{
							attackAlpha.a = 0.5f;
							switch(finger.phase)
							{
								case TouchPhase.Began:
								{
									// create missile and fire
									weaponScript.Fire();
									GetComponent<Player>().PlaySound(0);
									weaponScript.anim.SetBool("isShooting", true);
									break;
								}
								default:
								{
									weaponScript.anim.SetBool("isShooting", false);
									break;
								}
							}
						}
					}
						
					// Jump, Position
					if (finger.position.x > Screen.width/2)
					{
						if(finger.position.y > Screen.height/2)
						{
							// jump
							jumpAlpha.a = 0.5f;
						}
					}
				}
			}else
			{
				// This section is for Mouse inputs
				if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
				{
					if (Input.mousePosition.x > Screen.width * 0.5f)
					{
						if(Input.mousePosition.y < Screen.height/2 && weaponScript != null)
						{
							// create missile and fire
							if (Input.GetMouseButtonDown(0))
							{
								weaponScript.Fire();
								GetComponent<Player>().PlaySound(0);
								weaponScript.anim.SetBool("isShooting", true);
							}else
							{
								weaponScript.anim.SetBool("isShooting", false);
							}
						}
					}
				}
			}

		}
	}
	
	// Attack Image Handling
	void OnGUI()
	{
		GUI.color = jumpAlpha;
		// Alpha decays toward 0.05 at rate 4 per second, so a press at 0.5 fades out in about a
		// second.
		jumpAlpha.a = Mathf.Lerp(jumpAlpha.a, 0.05f, Time.deltaTime * 4);
		// The button's bottom-right corner sits at 80% of screen width and 40% of screen height.
		GUI.DrawTexture(new Rect(Screen.width * 0.8f - (jumpBtn.width * widthScale), Screen.height * 0.4f - (jumpBtn.height * widthScale), jumpBtn.width * widthScale, jumpBtn.height * widthScale), jumpBtn);
		
		GUI.color = attackAlpha;
		attackAlpha.a = Mathf.Lerp(attackAlpha.a, 0.05f, Time.deltaTime * 4);
		GUI.DrawTexture(new Rect(Screen.width * 0.8f - (attackBtn.width * widthScale), Screen.height * 0.8f - (attackBtn.height * widthScale), attackBtn.width * widthScale, attackBtn.height * widthScale), attackBtn);
	}
	
	void EnterFrustumTrigger(Collider otherCollider)
	{
		status = "Enter " + otherCollider.name;
		// add it to set if it's an enemy
		if (otherCollider.gameObject.GetComponent<Enemy>() != null)
		{
			// Only objects carrying an Enemy component are tracked, and the set ignores repeat
			// enters.
			ColliderSet.Add(otherCollider);
		}
	}

	void ExitFrustumTrigger(Collider otherCollider)
	{
		status = "Exit " + otherCollider.name;
		// if this has been seen, remove it
		if (ColliderSet.Contains(otherCollider))
		{
			ColliderSet.Remove(otherCollider);
		}
	}

	const int ENEMY_RAYCAST_LENGTH = 10;						// Raycast length for target selection
	const float ENEMY_TEXT_OFFSET = 1.25f;						// x-position offset for the 3D world TextMesh
}
