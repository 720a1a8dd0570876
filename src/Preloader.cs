/*
 * Holds an inspector-assigned array of shaders in preloadShaders and has no methods of its own.
 */
using UnityEngine;

public class Preloader : MonoBehaviour {
	
	public Shader[] preloadShaders;
}
