/*
 * Makes the material's _Cutoff value swing around its starting value, following a sine of
 * accumulated time scaled by varianceRate.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class Hologram : MonoBehaviour {

	public float startOffset;
	public float varianceRate = 0.02f;
	
	private MeshRenderer meshRenderer;

	private float startAlpha;

	void Start () {
		meshRenderer = GetComponent<MeshRenderer>();
		startAlpha = meshRenderer.material.GetFloat("_Cutoff");
	}
	
	void Update () {
		// Sin takes radians, so by default the cutoff swings by ±0.02 about every 6.28 seconds;
		// the reset at 360 only bounds the counter.
		meshRenderer.material.SetFloat("_Cutoff", startAlpha + Mathf.Sin(startOffset) * varianceRate);
		if (startOffset >= 360f) startOffset = 0f;
		startOffset += Time.deltaTime;
	}
}
