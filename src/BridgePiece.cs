/*
 * Slides two child pieces between a closed position and an open one offset from it. Start records
 * both positions, Open and Close retarget from wherever the pieces are now, and Update eases them
 * toward the target.
 */
using UnityEngine;

public class BridgePiece : MonoBehaviour {

public GameObject midPiece;
public GameObject farPiece;

public Vector3 midOffset;
Vector3 midOpenPosition;
Vector3 midClosedPosition;
Vector3 midTargetPosition;
Vector3 midStartPosition;

public Vector3 farOffset;
Vector3 farOpenPosition;
Vector3 farClosedPosition;
Vector3 farTargetPosition;
Vector3 farStartPosition;

BridgeStatus status = BridgeStatus.CLOSED;
float progress = 1.0f;

void Start()
{
	midClosedPosition = midPiece.transform.position;
	// The offset is in the piece's local axes and is turned into world space by the piece's
	// rotation at Start.
	midOpenPosition = midPiece.transform.position + midPiece.transform.TransformDirection(midOffset);
	midTargetPosition = midClosedPosition;
	midStartPosition = midClosedPosition;
	
	farClosedPosition = farPiece.transform.position;
	farOpenPosition = farPiece.transform.position + farPiece.transform.TransformDirection(farOffset);
	farTargetPosition = farClosedPosition;
	farStartPosition = farClosedPosition;
}

void Update()
{
	// Progress grows by deltaTime*(1-progress), so it approaches 1 like 1-e^-t and passes 0.99
	// after about 4.6 seconds. The starting value of 1.0 keeps the pieces still until Open or
	// Close is called.
	if(progress < 0.99f)
	{
		midPiece.transform.position = Vector3.Lerp(midStartPosition, midTargetPosition, progress);
		farPiece.transform.position = Vector3.Lerp(farStartPosition, farTargetPosition, progress);
		
		progress += Time.deltaTime * Mathf.Abs(1.0f - progress);
	}
}

public void Open()
{
	status = BridgeStatus.OPEN;
	progress = 0.0f;
	
	// Starting from the current position lets a reversal partway through continue smoothly instead
	// of jumping.
	midStartPosition = midPiece.transform.position;
	midTargetPosition = midOpenPosition;
	
	farStartPosition = farPiece.transform.position;
	farTargetPosition = farOpenPosition;
}

public void Close()
{
	status = BridgeStatus.CLOSED;
	progress = 0.0f;
	
	midStartPosition = midPiece.transform.position;
	midTargetPosition = midClosedPosition;
	
	farStartPosition = farPiece.transform.position;
	farTargetPosition = farClosedPosition;
}

}
