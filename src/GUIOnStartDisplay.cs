/*
 * Reveals a GUITexture once. After delay seconds its width grows to endSize, it holds for
 * pauseTime, then it fades out and destroys itself. Invoke schedules TurnOn and StartFadeOut, and
 * OnGUI steps the WipeState machine.
 */
using UnityEngine;

public class GUIOnStartDisplay : MonoBehaviour 
{
    public float delay;
    public float speed = 1.0f;
    public float pauseTime;
    public Vector2 startPosition, startSize, endSize;

    private GUITexture guiTexture;
    private Vector2 currentSize;
    private bool started;
    private WipeState state;
	
	private void Awake()
    {
        // Inspector values are screen fractions. The position becomes a pixel offset from the
        // screen centre, so x 0.25 on an 800-pixel screen gives 200 - 400 = -200.
        endSize = new Vector2(endSize.x * Screen.width, endSize.y * Screen.height);
        startSize = new Vector2(startSize.x * Screen.width, startSize.y * Screen.height);
        startPosition = new Vector2((startPosition.x * Screen.width) - Screen.width / 2, (startPosition.y * Screen.height) - Screen.height / 2);

        currentSize = new Vector2(0, startSize.y);
        guiTexture = GetComponent<GUITexture>();
        guiTexture.pixelInset = new Rect(startPosition.x, startPosition.y, currentSize.x, currentSize.y);


        Invoke("TurnOn", delay);
	}
	
	private void OnGUI()
    {
        switch(state)
        {
            case WipeState.WIPE:

                if (started)
                {
                    currentSize = UpdateSize();

                    // Once full width is reached, this schedules the fade after pauseTime.
                    if (currentSize.x >= endSize.x)
                        Invoke("StartFadeOut", pauseTime);

                    guiTexture.pixelInset = new Rect(guiTexture.pixelInset.xMin, guiTexture.pixelInset.yMin, currentSize.x, currentSize.y);
                }
                break;

            case WipeState.FADEOUT:

                guiTexture.color = UpdateOpacity();
                if (guiTexture.color.a <= 0.001f)
                {
                    guiTexture.color = new Color(guiTexture.color.r, guiTexture.color.g, guiTexture.color.b, 0);
                    state = WipeState.FINISHED;
                }
                else
                    guiTexture.pixelInset = new Rect(guiTexture.pixelInset.xMin, guiTexture.pixelInset.yMin, currentSize.x, currentSize.y);

                break;

            case WipeState.FINISHED:
                Object.Destroy(gameObject);
                break;
        }
	}

    /// <summary>
    /// Adds deltaTime * speed pixels to the width. With endSize.x 400, a width of 399.5 and a step
    /// of 1, the 400.5 overshoots, so the whole endSize is returned and the height changes only
    /// then.
    /// </summary>
    private Vector2 UpdateSize()
    {
        float newX = currentSize.x + Time.deltaTime * speed;
        if (newX > endSize.x)
            return endSize;
        else
            return new Vector2(newX, startSize.y);
    }

    private Color UpdateOpacity()
    {
        // At speed 1, alpha drops 0.01 per second.
        return (guiTexture.color - new Color(0, 0, 0, Time.deltaTime * (speed / 100.0f)));
    }

    private void TurnOn()
    {
        started = true;
    }

    private void StartFadeOut()
    {
        state = WipeState.FADEOUT;
    }
}
