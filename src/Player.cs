/*
 * Player character that runs a 300-second session countdown, reports health, remaining time and
 * enemy totals to ParseInitializerSingleton on failure or success, and plays audio events through
 * an optional handler. Damage updates the health bar, vibrates the device, flashes a colored mesh
 * and stores a push that FixedUpdate eases out. Death and timer expiry both end in LoadFailure.
 */
using UnityEngine;

public class Player : A_Character {

    //Which Mesh?
    public GameObject damageMesh;


    public ParseInitializerSingleton ParseInitializer;

    public AudioEventHandler AudioEventHandlerObject;

    //Your color from normal to red.
    public Color normalColor = new Color(1f, 1f, 1f, 0.35f);
    public Color highColor = new Color(0, 1f, 0, 0.35f);
    public Color mediumColor = new Color(1f, 1f, 0, 0.35f);
    public Color lowColor = new Color(1f, 0, 0, 0.35f);

    private Vector3 currentPush = Vector3.zero;


    private bool IsDead;
    /// <summary>
    /// Seconds left in the session, counted down by Update.
    /// </summary>
    private float SessionTimer = 300f;


    protected override void Start()
    {
        base.Start();
        IsDead = false;
        // Fetched here so any inspector value is replaced by the shared instance.
        ParseInitializer = ParseInitializerSingleton.GetParseInitializerSingleton();
        if(ParseInitializer)
        {
            ParseInitializer.ResetSessionScores();

            // Returning to the hub from a level places the player just above the origin.
            if(Application.loadedLevelName.Equals("juniperHub") && ParseInitializer.BackFromLevel)
            {
                transform.position = Vector3.up * 1.5f;
            }
        }

        if(AudioEventHandlerObject != null)
            AudioEventHandlerObject.RaiseSimpleEvent(SimpleAudioEventType.INTRO);
    }



    protected void Update()
    {
        //Continue updating until you die.
        if(SessionTimer > .5f)
        {
            // Once the timer reaches 0.5 or less it stops decreasing, so LoadFailure is called on
            // every later frame.
            SessionTimer -= Time.deltaTime;
        }
        else
        {
            LoadFailure();
        }
    }


    public float GetSessionTime()
    {
        return SessionTimer;
    }


    //Call when Death
    public void LoadFailure()
    {
        // Without a score initializer nothing is reported.
        if(ParseInitializer)
        {
            GameObject[] Enemies = GameObject.FindGameObjectsWithTag("Enemy");
            
            float RemainingEnemyHealth = 0;
            foreach(GameObject g in Enemies)
            {
                Enemy FoundEnemy = g.GetComponent<Enemy>();
                if(FoundEnemy != null)
                {
                    RemainingEnemyHealth += FoundEnemy.CurHealth;
                }
                else
                {
                    Debug.Log("***ERROR:" + g + " has tag but no EnemyComponent");
                }
                
            }

            // Enemies.Length counts every Enemy-tagged object, including ones logged as lacking an
            // Enemy component, while those add no health.
            ParseInitializer.OnFailure(curHealth, SessionTimer, Enemies.Length, RemainingEnemyHealth, Application.loadedLevelName);

        }
    }

    //Called on all successful levels.
    public void LoadSuccess()
    {
        if(ParseInitializer)
        {
            GameObject[] Enemies = GameObject.FindGameObjectsWithTag("Enemy");

            float RemainingEnemyHealth = 0;
            foreach(GameObject g in Enemies)
            {
                // Every Enemy-tagged object must carry an Enemy component here, unlike in
                // LoadFailure.
                RemainingEnemyHealth += g.GetComponent<Enemy>().CurHealth;
            }

            ParseInitializer.OnSuccess(curHealth, SessionTimer, Enemies.Length, RemainingEnemyHealth, Application.loadedLevelName);
        }


    }

    public void LoadSuccessFinal()
    {
        if(ParseInitializer)
        {
            GameObject[] Enemies = GameObject.FindGameObjectsWithTag("Enemy");

            float RemainingEnemyHealth = 0;
            foreach(GameObject g in Enemies)
            {
                RemainingEnemyHealth += g.GetComponent<Enemy>().CurHealth;
            }

            ParseInitializer.OnSuccessFinal(curHealth, SessionTimer, Enemies.Length, RemainingEnemyHealth, Application.loadedLevelName);
        }


    }


    public bool HasAudioEventHandler()
    {
        return AudioEventHandlerObject != null;
    }

    public bool RaiseParametricAudioEvent(ParametricAudioEventType eventName, AudioEventEnemyType enemyType)
    {
        // Returns the handler's result, or false when no handler is assigned.
        if(AudioEventHandlerObject != null)
            return AudioEventHandlerObject.RaiseParametricEvent(eventName, enemyType);


        return false;
    }

    public bool RaiseSimpleAudioEvent(SimpleAudioEventType eventName)
    {
        if(AudioEventHandlerObject != null)
            return AudioEventHandlerObject.RaiseSimpleEvent(eventName);

        return false;
    }


    void FixedUpdate()
    {
        if(currentPush.magnitude > 0.01f)
        {
            // Each step removes a fraction deltaTime*10 of the remaining push; with a 0.02 s fixed
            // step that is 20%, so a push of 1 goes 0.8, 0.64, and is zeroed once below 0.01.
            currentPush = Vector3.Lerp(currentPush, Vector3.zero, Time.deltaTime * 10);
            gameObject.GetComponent<CharacterController>().Move(currentPush);
        }
        else
        {
            currentPush = Vector3.zero;
        }


    }

    //React to hits.
    protected override void ReactToDamage(float damage, Vector3 push)
    {
        // Scales by 100 rather than maxHealth: curHealth 45 shows 0.45.
        GameObject.Find("Health").GetComponent<UIProgressBar>().value = curHealth / 100f;

        //Vibrate -- this doesnt work everywhere.
        if(Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor)
        {
            Handheld.Vibrate();
        }


        // The push is only kept when the object has a Rigidbody; FixedUpdate then applies it
        // through the CharacterController.
        if(this.gameObject.rigidbody)
            currentPush = push;

        //Set Colour!
        damageMesh.renderer.enabled = true;

        // With maxHealth 100: above 70 flashes green with the idle cue, above 30 yellow, and 30 or
        // below red with the health warning.
        if(curHealth > maxHealth * .7f)
        {
            damageMesh.renderer.material.color = highColor;
            RaiseSimpleAudioEvent(SimpleAudioEventType.IDLE);
        }
        else if(curHealth > maxHealth * .3f)
            damageMesh.renderer.material.color = mediumColor;
        else if(curHealth <= maxHealth * .3f)
        {
            damageMesh.renderer.material.color = lowColor;
            RaiseSimpleAudioEvent(SimpleAudioEventType.HEALTH);
        }

        // The flash lasts 0.05 seconds before SetNormalColor hides the mesh again.
        Invoke("SetNormalColor", 0.05f);
    }





    protected override void Death()
    {

        // Guards against repeated death calls so the speaker stops and failure is reported once
        // from here.
        if(IsDead) return;

        IsDead = true;
        if(AudioEventHandlerObject != null)
        {
            AudioEventHandlerObject.StopSpeaker();
        }

        LoadFailure();
    }

    //Private InvokeCall
    private void SetNormalColor()
    {
        damageMesh.renderer.material.color = normalColor;
        damageMesh.renderer.enabled = false;
    }

    public void UpdateScore(int incr)
    {
        if(ParseInitializer)
        {
            ParseInitializer.UpdateScore(incr);
        }
    }

    public int GetSessionScore()
    {
        if(ParseInitializer)
        {
            return ParseInitializer.GetSessionScore();
        }
        // -1 signals that no score source exists.
        return -1;
    }

}
