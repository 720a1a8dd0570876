/*
 * Bundles four textures, one per direction, into one serializable value.
 */
using UnityEngine;

/// <summary>
/// Serializable lets Unity save and edit these fields inline.
/// </summary>
[System.Serializable]
[RequireComponent (typeof (CharacterController))]
public class DirectionalPointers
{
	
	public Texture2D up, down, left, right;
}
