using UnityEngine;

public class GUIWipe : MonoBehaviour 
{
    public Texture2D wipe;
    public float delay;
    public float speed = 1.0f;
    public Vector2 startPosition, endPosition, resize;

    private Vector2 currentPosition, currentWidthHeight;
    private bool started;
	
	/// <summary>
	/// On start, initialize vars and call turning on of behaviour in delay seconds.
	/// </summary>
	void Awake () 
    {
        // Positions and size are fractions of the screen converted to pixels once on load.
        currentPosition = new Vector2(startPosition.x * Screen.width, startPosition.y * Screen.height);
        endPosition = new Vector2(endPosition.x * Screen.width, endPosition.y * Screen.height);
        currentWidthHeight = new Vector2(Screen.width * resize.x, Screen.height * resize.y);
        
        Invoke("TurnOn", delay);
	}

	/// <summary>
	/// Called once per frame and decreases width and then x to display wipe fade out for HUD settings menu;
	/// </summary>
	void OnGUI () 
    {
        // Drawing stops once width drops to 0.01 pixels, ending the wipe.
        if(started && currentWidthHeight.x > 0.01f)
        {
            // While the right edge is at or past the end, the width shrinks; then the position
            // moves until the edge reaches it.
            if(currentPosition.x + currentWidthHeight.x >= endPosition.x)
                currentWidthHeight = UpdateWidthHeight();

            if (currentPosition.x + currentWidthHeight.x < endPosition.x)
                currentPosition = UpdatePosition();

            GUI.DrawTexture(new Rect(currentPosition.x, currentPosition.y, currentWidthHeight.x, currentWidthHeight.y), wipe);
        }
	}
    

    /// <summary>
    /// Increases only if width of texture is above the end positioning;
    /// </summary>
    private Vector2 UpdatePosition()
    {
       // Moves 100*speed pixels per second, stopping with the right edge just past endPosition.
       if((currentPosition.x + currentWidthHeight.x + Time.deltaTime * speed * 100)> endPosition.x)
           return new Vector2(endPosition.x - currentWidthHeight.x + 0.01f, endPosition.y);
        else
            return new Vector2(currentPosition.x + Time.deltaTime * speed * 100, currentPosition.y);
    }

    /// <summary>
    /// Decreases width preferably to zero, this causes position to increase and simulate a moving wipe;
    /// </summary>
    private Vector2 UpdateWidthHeight()
    {
        // Exponential shrink; width never reaches zero exactly, hence the 0.01 cutoff above.
        return new Vector2(Mathf.Lerp(currentWidthHeight.x, 0, Time.deltaTime * speed), currentWidthHeight.y);
    }

    /// <summary>
    /// Turns on behaviour. Used to invoke with a delay.
    /// </summary>
    void TurnOn()
    {
        started = true;
    }
}
