using UnityEngine;
using System.Collections.Generic;

public class PlayMovieRandom : MonoBehaviour 
{
	public enum AnchorPoint
	{
		LEFT_DOWN,
		MID_DOWN,
		RIGHT_DOWN
	}
	
	public bool canCancel;
	
	public AnchorPoint anchor;
	public Vector2 offset;
	public Texture2D skipButton;
	
	public List<string> movePaths;
	
	private string path;

	
	/// <summary>
	/// Picks one path uniformly, since integer Random.Range excludes its upper bound; with an empty
	/// list no movie plays.
	/// </summary>
	void Start () 
	{
		if (movePaths.Count > 0)
		{
			path = movePaths[Random.Range(0, movePaths.Count)];
	    
		    if (  canCancel)
		      Handheld.PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.CancelOnInput);
		    else
		      Handheld.PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Hidden);
		}
	}
}
