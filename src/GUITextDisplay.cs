using UnityEngine;

public class GUITextDisplay : MonoBehaviour 
{
    public string endText = string.Empty;
    public float textDelay = 0.1f;
    public float delay;
    public Vector2 startPosition;

    private GUIText guiText;
    private string curText = string.Empty;
    private int stringPosition;
    private float timer;
    private bool started;

	/// <summary>
	/// On start, grab GUIText component and convert position to Pixel Offset. Then invoke turning on of behaviour in delay seconds;
	/// </summary>
	void Start () 
    {
        guiText = GetComponent<GUIText>();

        // Fractional screen coordinates become a pixel offset from screen centre.
        startPosition = new Vector2((startPosition.x * Screen.width) - Screen.width / 2, (startPosition.y * Screen.height) - Screen.height / 2);

        guiText.pixelOffset = startPosition;

        Invoke("TurnOn", delay);
	}
	
	/// <summary>
	///  Called once per frame, adds a letter every X seconds;
	/// </summary>
	void Update () 
    {
        if (started)
        {
            // Comparing text stops the typing once complete; an empty endText never adds a letter.
            if ((curText != endText) && timer >= textDelay)
            {
                timer = 0;
                AddNextLetter();
            }

            // Timer runs on after finishing too; the first letter waits a full textDelay after
            // TurnOn.
            timer += Time.deltaTime;
        }
	}


    /// <summary>
    /// Adds a letter to the current text, incrementing the letter's position too.
    /// </summary>
    void AddNextLetter()
    {
        // Relies on curText matching endText's prefix; changing endText mid-typing can index past
        // its end.
        curText += endText[stringPosition];

        guiText.text = curText;

        stringPosition++;
    }

    /// <summary>
    /// Turns on if called;
    /// </summary>
    void TurnOn()
    {
        started = true;
    }
}
