using UnityEngine;

public class PlayMovie : MonoBehaviour {
  public enum AnchorPoint
  {
    LEFT_DOWN,
    MID_DOWN,
    RIGHT_DOWN
  }
  
  public string path;
  public bool canCancel;
  
  public AnchorPoint anchor;
  public Vector2 offset;
  public Texture2D skipButton;

	/// <summary>
	/// An empty path falls back to ProgressHandler's stored video path; canCancel lets player input
	/// stop the movie, otherwise no controls are shown.
	/// </summary>
	void Start () {
    if (path == string.Empty)
    {
      if (ProgressHandler.instance != null)
        path = ProgressHandler.instance.nextSceneVideoPath;
    }
    
    if (  canCancel)
      Handheld.PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.CancelOnInput);
    else
      Handheld.PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Hidden);
	}
}
