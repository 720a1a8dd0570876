using UnityEngine;
using System.Collections;

public class MobileControls : MonoBehaviour 
{
    public float turnSpeed = 0.02f;
    public float maxTurnSpeed = 100.0f;
    public float moveSpeed = 0.02f;
    public float maxMoveSpeed = 150.0f;
    public float jumpStrength = 20.0f;
    public float deadZone = 30.0f;
    private Vector3 moveDirection = Vector3.zero;
    private float upOpacity = 0.05f, downOpacity = 0.05f, leftOpacity = 0.05f, rightOpacity = 0.05f;
    private Color guiAlpha = Color.black;
    private CharacterController controller;
    public DirectionalPointers pointerImages;
    public GameObject damageMesh;
    
    public float pointerScale = 0.1f;


    public GameObject miniMapContainer, miniMap;

    [HideInInspector]
    public bool oneHandMode = false;


    private string levelName;
    private Vector2 startMoveTouchPosition, currentMoveTouchPosition, startMoveTouchPositionMouse, currentMoveTouchPositionMouse, deltaPosition, vLastUpPosition = Vector2.zero;
    private float xDiff, yDiff, fLastUpTime;
    private bool isTouchDown;
    private string status;
    private float xScreenScale, yScreenScale;

    private A_Weapon weaponScript;
	
	/// <summary>
	/// On start, initialize vars and set link to A_Weapon script.
	/// </summary>
	void Start () 
    {
        controller = GetComponent<CharacterController>();
        startMoveTouchPosition = currentMoveTouchPosition = new Vector2(Screen.width * 0.25f, Screen.height * 0.5f);
        levelName = Application.loadedLevelName;
        // Scale factors against a 1280x800 reference layout; at 1920x1200 both are 1.5.
        xScreenScale = Screen.width / 1280.0f;
        yScreenScale = Screen.height / 800.0f;

        // A player with gun type NONE has no weapon, so the animator calls are skipped.
        GameObject weapon = GameObject.FindGameObjectWithTag("Weapon");
        if (weapon != null)
            weaponScript = weapon.GetComponent<A_Weapon>();
	}
	
	/// <summary>
	/// Update is called once per frame.
	/// Essentially checks for touch in two screen halfs, one for movement and one for turning.
	/// Also checks for keyboarad input, which is added onto the xDiff and yDiff.
	/// </summary>
	void Update () 
    {
        // All input and movement is skipped unless time runs at normal speed, so slow motion also
        // freezes control.
        if (Time.timeScale == 1)
        {
            // With no touches, let the movement input decay towards zero;
            if (Input.touchCount == 0)
            {
                isTouchDown = false;
                // Turn input eases out slower than move input (deltaTime vs deltaTime*3) and snaps
                // to zero below 0.1.
                xDiff = Mathf.Abs(xDiff) < 0.1f ? 0 : Mathf.Lerp(xDiff, 0, Time.deltaTime);
                yDiff = Mathf.Abs(yDiff) < 0.1f ? 0 : Mathf.Lerp(yDiff, 0, Time.deltaTime * 3);
            }

            if (Input.touches.Length > 0)
            {
                Touch[] myTouches = Input.touches;
                // Each touch overwrites xDiff and yDiff, so with several left-half touches the
                // last one processed wins.
                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (oneHandMode)
                    {
                        ProcessTouch(myTouches[i]);
                        xDiff = Mathf.Clamp(currentMoveTouchPosition.x - startMoveTouchPosition.x, -maxTurnSpeed, maxTurnSpeed);
                        yDiff = Mathf.Clamp(currentMoveTouchPosition.y - startMoveTouchPosition.y, -maxMoveSpeed, maxMoveSpeed);
                    }
                    else if (myTouches[i].position.x < Screen.width / 2)
                    {
                        ProcessTouch(myTouches[i]);
                        xDiff = Mathf.Clamp(currentMoveTouchPosition.x - startMoveTouchPosition.x, -maxTurnSpeed, maxTurnSpeed);
                        yDiff = Mathf.Clamp(currentMoveTouchPosition.y - startMoveTouchPosition.y, -maxMoveSpeed, maxMoveSpeed);
                    }
                    else
                    {
                        status = "No Touch ";
                        if (JumpAreaPressed(myTouches[i].position))
                        {
                            if (controller.isGrounded)
                                Jump();
                        }
                        else
                            isTouchDown = false;
                    }
                }
            }
                
            // If running in the editor, process input on mouse and keyboard;
            else if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
            {
                if (Input.mousePosition.x < Screen.width / 2)
                {
                    // Process all mouse input for movement into startMoveTouchPositionMouse and currentMoveTouchPositionMouse in same format as the touch process

                    if (Input.GetMouseButtonDown(0))
                    {
                        startMoveTouchPositionMouse = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                        currentMoveTouchPositionMouse = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    }
                    else if (Input.GetMouseButton(0))
                    {
                        // Set while held, so the weapon animator must expose an isMoving bool.
                        if (weaponScript != null)
                            weaponScript.anim.SetBool("isMoving", true);
                        currentMoveTouchPositionMouse = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    }

                    else if (Input.GetMouseButtonUp(0))
                    {
                        startMoveTouchPositionMouse = Vector2.zero;
                        currentMoveTouchPositionMouse = Vector2.zero;
                    }
                    else if (weaponScript != null)
                        weaponScript.anim.SetBool("isMoving", false);
                }
                else if (Input.GetMouseButtonDown(0))
                    if (JumpAreaPressed(Input.mousePosition) && controller.isGrounded)
                        Jump();

                xDiff = Mathf.Clamp(currentMoveTouchPositionMouse.x - startMoveTouchPositionMouse.x, -maxTurnSpeed, maxTurnSpeed);
                yDiff = Mathf.Clamp(currentMoveTouchPositionMouse.y - startMoveTouchPositionMouse.y, -maxMoveSpeed, maxMoveSpeed);

                // Keys add on top of the mouse value; the clamp is not reapplied, so mouse plus
                // key can exceed maxTurnSpeed.
                if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
                    xDiff += -maxTurnSpeed / 1.0f;

                if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
                    xDiff += maxTurnSpeed / 1.0f;


                if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))
                    yDiff += maxMoveSpeed / 1.33f;

                if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
                    yDiff += -maxMoveSpeed / 1.33f;


                if(Input.GetKey(KeyCode.Space))
                    if (controller.isGrounded)
                        Jump();
            }
            else
            {
                // If there is no input, stop moving;
                isTouchDown = false;
                status = "Ended ";
                if (weaponScript != null)
                    weaponScript.anim.SetBool("isMoving", false);
            }

            // Dead zone removes small input and shifts the rest toward zero; with deadZone 30,
            // xDiff 50 becomes 20.
            if (Mathf.Abs(xDiff) < deadZone)
                xDiff = 0;
            else
            {
                if (xDiff > 0)
                    xDiff -= deadZone;

                if (xDiff < 0)
                    xDiff += deadZone;
            }


            // Order matters: movement uses the current vertical velocity before gravity updates it
            // for the next frame.
            ApplyMovement();
            ApplyGravity();
            UpdateMovement();
        }
	}

    /// <summary>
    /// Processes single touch data. Used in the external function of Update.
    /// </summary>
    private void ProcessTouch(Touch touch)
    {
        switch(touch.phase)
        {
            // When started, just store the touch, set down to true and start any courotines as Jump needs;
            case TouchPhase.Began:
                startMoveTouchPosition = touch.position;
                currentMoveTouchPosition = touch.position;
                isTouchDown = true;

                // Each new touch in one-hand mode starts a jump check; releasing within the limit
                // makes it a tap-jump.
                if (oneHandMode)
                    StartCoroutine(OneHandJump(1.0f));

                // Stored on touch begin but not read anywhere shown here.
                fLastUpTime = Time.realtimeSinceStartup;
                vLastUpPosition = touch.position;

                status = "Begin ";
                break;

            // If moved set movement vertical data so player moves and turns in ApplyMovement;
            case TouchPhase.Moved:
                currentMoveTouchPosition = touch.position;
                status = "Moved ";
                if (weaponScript != null)
                    weaponScript.anim.SetBool("isMoving", true);
                break;

            case TouchPhase.Stationary:
                status = "Stationary ";
                break;

            // Once ended, touch not down so go back to idle;
            case TouchPhase.Ended:
                isTouchDown = false;
                status = "Ended ";
                if (weaponScript != null)
                    weaponScript.anim.SetBool("isMoving", false);
                break;

            default:
                status = "Default ";
                break;
        }

    }


    /// <summary>
    /// Waits for X seconds, then checks if it should jump.
    /// </summary>
    IEnumerator OneHandJump(float limit)
    {
        float timer = 0.0f;
        // Waits while held, giving up after twice the limit; only a release before limit seconds
        // counts as a tap.
        while(isTouchDown && timer < limit * 2)
        {
            yield return new WaitForEndOfFrame();
            timer += Time.deltaTime;
        }
        if(timer < limit)
            if (controller.isGrounded)
                Jump();
    }

    /// <summary>
    /// Turns the transform around by 180 degrees over totalTime seconds;
    /// </summary>
    IEnumerator TurnAround(float totalTime)
    {
        float secondsElapsed = 0.0f;

        float oldAngle = 0.0f;

        // Lerp the angle from 0 to 180 over the time frame and rotate the transform with (newangle - oldangle, 0, 0) so that rotation is transferred smoothly;
        while (secondsElapsed <= totalTime)
        {
            // Rotation is applied as the change in angle each frame, so the total adds up to 180
            // degrees.
            float t = (secondsElapsed / totalTime);
            float angle = Mathf.Lerp(0.0f, 180.0f, t);
            transform.Rotate(0.0f, angle - oldAngle, 0.0f);
            
            oldAngle = angle;
            
            yield return new WaitForEndOfFrame();
            secondsElapsed += Time.deltaTime;
        }

        // Make sure transform is correct, occurs if transform didnt happen in time;
        if (oldAngle < 180.0f)
            transform.Rotate(0.0f, 180.0f - oldAngle, 0.0f);
    }
	
	/// <summary>
	/// Called once per frame, and draws two channels of arrows. It draws depending on cursor or current touch position.
	/// And it draws up, down, left, right
	/// </summary>
	void OnGUI()
    {
        // Makes opacity of arrows scale on how much input is being put in;
        if (isTouchDown)
        {
            upOpacity = Mathf.Lerp(upOpacity, 0.1f, Time.deltaTime);
            downOpacity = Mathf.Lerp(downOpacity, 0.1f, Time.deltaTime);
            leftOpacity = Mathf.Lerp(leftOpacity, 0.1f, Time.deltaTime);
            rightOpacity = Mathf.Lerp(rightOpacity, 0.1f, Time.deltaTime);

            guiAlpha = GUI.color;

            if (yDiff > 0)
            {
                // Opacity grows with input, e.g. yDiff 75 of maxMoveSpeed 150 gives 0.6; the
                // opposite arrow keeps its eased value.
                upOpacity = 0.1f + (yDiff / (maxMoveSpeed));
            }
            else
            {
                downOpacity = 0.1f + ((yDiff * -1) / maxMoveSpeed);
            }

            // The arrows read xDiff after the dead zone was subtracted in Update, so this
            // threshold needs twice the dead zone of raw input.
            if (Mathf.Abs(xDiff) > deadZone)
            {
                if (xDiff > 0)
                {
                    rightOpacity = 0.1f + (xDiff / (maxTurnSpeed));
                }
                else
                {
                    leftOpacity = 0.1f + ((xDiff * -1) / maxTurnSpeed);
                }
            }
        }
        // If no input, either move towards low opacity or stay low opacity
        else
        {
            upOpacity = Mathf.Lerp(upOpacity, 0.05f, Time.deltaTime * 4);
            downOpacity = Mathf.Lerp(downOpacity, 0.05f, Time.deltaTime * 4);
            leftOpacity = Mathf.Lerp(leftOpacity, 0.05f, Time.deltaTime * 4);
            rightOpacity = Mathf.Lerp(rightOpacity, 0.05f, Time.deltaTime * 4);

            guiAlpha = GUI.color;
        }

        float arrowScale = 1.0f;
      
       // Draw UP arrow depending on both the opacity above and if the current touch is down;
        guiAlpha.a = upOpacity;
        // Arrow length grows by the opacity above the 0.1 base, so a fully pushed direction is
        // about twice as long.
        arrowScale = 1.0f + (isTouchDown ? upOpacity - 0.1f : 0);
        GUI.color = guiAlpha;
        // GUI coordinates have y pointing down, so touch y is flipped with Screen.height minus y.
        GUI.DrawTexture(new Rect(currentMoveTouchPosition.x - ((pointerImages.up.width * pointerScale * xScreenScale) / 2), Screen.height - currentMoveTouchPosition.y - arrowScale * ((pointerImages.up.height * pointerScale * yScreenScale) / 2), pointerImages.up.width * pointerScale * xScreenScale, arrowScale * (pointerImages.up.height * pointerScale * yScreenScale)), pointerImages.up);

        
        // Draw DOWN arrow depending on both the opacity above and if the current touch is down;
        guiAlpha.a = downOpacity;
        arrowScale = 1.0f + (isTouchDown ? downOpacity - 0.1f : 0);
        GUI.color = guiAlpha;
        GUI.DrawTexture(new Rect(currentMoveTouchPosition.x - ((pointerImages.down.width * pointerScale * xScreenScale) / 2), Screen.height - currentMoveTouchPosition.y - arrowScale * ((pointerImages.down.height * pointerScale * yScreenScale) / 2), pointerImages.down.width * pointerScale * xScreenScale, arrowScale * (pointerImages.down.height * pointerScale * yScreenScale)), pointerImages.down);

      
        // Draw RIGHT arrow depending on both the opacity above and if the current touch is down;
        guiAlpha.a = rightOpacity;
        arrowScale = 1.0f + (isTouchDown ? rightOpacity - 0.1f : 0);
        GUI.color = guiAlpha;
        GUI.DrawTexture(new Rect(currentMoveTouchPosition.x - arrowScale * ((pointerImages.right.width * pointerScale * xScreenScale) / 2), Screen.height - currentMoveTouchPosition.y - ((pointerImages.right.height * pointerScale * yScreenScale) / 2), arrowScale * pointerImages.right.width * pointerScale * xScreenScale, pointerImages.right.height * pointerScale * yScreenScale), pointerImages.right);
        

        // Draw LEFT arrow depending on both the opacity above and if the current touch is down;
        guiAlpha.a = leftOpacity;
        arrowScale = 1.0f + (isTouchDown ? leftOpacity - 0.1f : 0);
        GUI.color = guiAlpha;
        GUI.DrawTexture(new Rect(currentMoveTouchPosition.x - arrowScale * ((pointerImages.left.width * pointerScale * xScreenScale) / 2), Screen.height - currentMoveTouchPosition.y - ((pointerImages.left.height * pointerScale * yScreenScale) / 2), arrowScale * pointerImages.left.width * pointerScale * xScreenScale, pointerImages.left.height * pointerScale * yScreenScale), pointerImages.left);

        
        // Reset color before complete;
        guiAlpha.a = 1.0f;
        GUI.color = guiAlpha;

	}

    /// <summary>
    /// Resets jumping, subsequent jumps stop moveDirection from increasing in ApplyMovement;
    /// </summary>
    public void StopJump()
    {
        moveDirection.y = 0;
    }

    /// <summary>
    /// Scales rotation for movement depending on xDiff;
    /// </summary>
    private float ScaleRotation(float rotation)
    {
        float negativeAdapt = Mathf.Sign(rotation);
        // Quadratic response keeps the sign, e.g. 20 gives 12 and -20 gives -12, so small input
        // turns slowly.
        return negativeAdapt * (0.03f * Mathf.Pow(rotation, 2));
    }

    /// <summary>
    /// Scales movement for movement depending on yDiff;
    /// </summary>
    private float ScaleMovement(float movement)
    {
        float negativeAdapt = Mathf.Sign(movement);
        // Same curve with a larger factor: 50 gives 250 before moveSpeed scales it.
        return negativeAdapt * (0.1f * Mathf.Pow(movement, 2));
    }

    /// <summary>
    /// Checks if input is in the upper right quarter of the screen, meaning jump screen region;
    /// </summary>
   private bool JumpAreaPressed(Vector2 position)
   {
        if (position.x > Screen.width / 2 && position.y > Screen.height / 2)
            return true;
        return false;
   }

   /// <summary>
   /// Adds jump strength to move direction.
   /// </summary>
   private void Jump()
    {
        // Requiring zero vertical speed prevents stacking a second jump onto one already rising.
        if (controller.isGrounded && moveDirection.y == 0)
            moveDirection.y = jumpStrength;
    }

   /// <summary>
   /// Called once per frame, and processes input data into vectors of movement that actually shift the character and turn the character.
   /// Also updates the mini map.
   /// moveDirection is created in the update function, and can be preset before hand;
   /// </summary>
   private void ApplyMovement()
    {
        if (Time.timeScale> 0)
        {
            moveDirection.z = ScaleMovement(yDiff) * moveSpeed;
            // Direction is local, so forward movement follows the player's current heading.
            controller.Move(transform.TransformDirection(moveDirection * Time.deltaTime * 0.1f));
            transform.Rotate(0, ScaleRotation(xDiff) * turnSpeed * Time.deltaTime * 20, 0, Space.Self);

            if (miniMap != null)
            {
                // Minimap rotates and moves in step with the player; its offset is ten times
                // smaller than the player's.
                miniMapContainer.transform.Rotate(0, ScaleRotation(xDiff) * turnSpeed * Time.deltaTime * 20, 0);
                miniMap.transform.position += miniMap.transform.TransformDirection(moveDirection * Time.deltaTime * 0.01f);
            }
        }
    }

   /// <summary>
   /// Applies gravity to move direction
   /// </summary>
   private void ApplyGravity()
    {
        if (!controller.isGrounded)
            moveDirection.y += Physics.gravity.y * 50 * Time.deltaTime;
        else
            moveDirection.y = 0;
    }

   /// <summary>
   /// Hook for movement animation updates; currently does nothing.
   /// </summary>
   private void UpdateMovement()
    {
    }

   /// <summary>
   /// Used to reset level once player dies.
   /// </summary>
   private void ResetLevel() { Application.LoadLevel(levelName); }
}
