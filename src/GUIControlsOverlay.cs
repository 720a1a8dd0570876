/*
 * Each GUI pass draws a fixed set of arrow textures anchored to the screen corners, edge midpoints
 * and three-quarter points, with no state kept; Start and Update are empty.
 */
using UnityEngine;

public class GUIControlsOverlay : MonoBehaviour 
{
    public Texture2D arrowHalf, arrowFull, line;

	
	/// <summary>
	/// Start is called once before the first execution of Update.
	/// </summary>
	void Start () 
    {
	
	}
	
	/// <summary>
	/// Once per frame
	/// </summary>
	void Update () 
    {
	
	}
	
	/// <summary>
	/// Called once per frame and draws arrows to represent controls;
	/// </summary>
	void OnGUI()
    {
        // Each Rect subtracts half the texture's size so the arrow is centred on its anchor. With
        // a 64-pixel arrow this first one spans -32 to 32, centred on the top-left corner, so only
        // a quarter of it shows.
        GUI.DrawTexture(new Rect(-arrowFull.width / 2, -arrowFull.height / 2, arrowFull.width, arrowFull.height), arrowFull);
        GUI.DrawTexture(new Rect((Screen.width / 2) - arrowFull.width / 2, - arrowFull.height / 2, arrowFull.width, arrowFull.height), arrowFull);
        GUI.DrawTexture(new Rect((Screen.width) - arrowFull.width / 2, -arrowFull.height / 2, arrowFull.width, arrowFull.height), arrowFull);

        // This row sits on the bottom edge, at x = 0, half, three quarters and full width.
        GUI.DrawTexture(new Rect(-arrowFull.width / 2, (Screen.height) - arrowFull.height / 2, arrowFull.width, arrowFull.height), arrowFull);
        GUI.DrawTexture(new Rect((Screen.width / 2) - arrowFull.width / 2, (Screen.height) - arrowFull.height / 2, arrowFull.width, arrowFull.height), arrowFull);
        GUI.DrawTexture(new Rect((Screen.width * (3.0f / 4.0f)) - arrowFull.width / 2, (Screen.height) - arrowFull.height / 2, arrowFull.width, arrowFull.height), arrowFull);
        GUI.DrawTexture(new Rect(Screen.width - arrowFull.width / 2, (Screen.height) - arrowFull.height / 2, arrowFull.width, arrowFull.height), arrowFull);

        GUI.DrawTexture(new Rect(Screen.width - arrowFull.width / 2, (Screen.height / 2) - arrowFull.height / 2, arrowFull.width, arrowFull.height), arrowFull);

        // The half arrow is centred horizontally at three-quarter width, but its top edge, not its
        // centre, is at half height.
        GUI.DrawTexture(new Rect((Screen.width * (3.0f / 4.0f)) - arrowHalf.width / 2, (Screen.height / 2), arrowHalf.width, arrowHalf.height), arrowHalf);
    }
}
