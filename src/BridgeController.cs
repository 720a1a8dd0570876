/*
 * Opens both bridge halves while an object named exactly "BruteForce" is inside this trigger, and
 * closes them when it leaves.
 */
using UnityEngine;

public class BridgeController : MonoBehaviour {

public BridgePiece L_BridgePiece;
public BridgePiece R_BridgePiece;

void OnTriggerEnter(Collider other)
{
	if(other.name == "BruteForce")
	{
		L_BridgePiece.Open();
		R_BridgePiece.Open();
	}
}

void OnTriggerExit(Collider other)
{
	if(other.name == "BruteForce")
	{
		L_BridgePiece.Close();
		R_BridgePiece.Close();
	}
}

}
