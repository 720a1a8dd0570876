/*
 * Stacks text messages. Each call creates a label under this transform and tweens every earlier
 * label by the new label's drawingDimensions.y, keeping allMessages in the order they were added.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIControlDisplay : MonoBehaviour {

public GameObject nguiLabelPrefab;
public List<UILabel> allMessages;

public void AddNewMessage(string message)
{
	GameObject tempObj = Instantiate(nguiLabelPrefab, transform.position, nguiLabelPrefab.transform.rotation) as GameObject;
	tempObj.transform.parent = transform;
	// Reset after parenting so the new label keeps unit scale under this transform.
	tempObj.transform.localScale = Vector3.one;
	
	UILabel textUI = tempObj.GetComponent<UILabel>();
	textUI.pivot = UIWidget.Pivot.TopLeft;
	textUI.text = message;
	
	int numMessages = allMessages.Count;
	
	List<UILabel> messagesToRemove = new List<UILabel>();
	
	for(int i = 0; i < numMessages; i++)
	{
		UILabel messageToMove = allMessages[i];
		
		if(messageToMove != null)
		{
			TweenPosition tween = messageToMove.GetComponent<TweenPosition>();
			
			if(tween == null)
			{
				tween = messageToMove.gameObject.AddComponent<TweenPosition>();
				
				// The added tween follows the game time scale and takes 0.25 seconds per shift.
				tween.ignoreTimeScale = false;
				tween.duration = 0.25f;
			}
			
			tween.enabled = true;
			tween.from = messageToMove.transform.localPosition;
			// Offsets build on the previous target, so a label shifted twice ends two offsets
			// away. The tween starts from where the label sits now.
			tween.to = tween.to + new Vector3(0, textUI.drawingDimensions.y, 0);
			
			tween.ResetToBeginning();
		}
		else
		{
			messagesToRemove.Add(messageToMove);
		}
	}
	
	allMessages.Add(textUI);
	
	// Destroyed labels are removed only after the loop, so the list is not changed while it is
	// being walked.
	foreach(UILabel toRemove in messagesToRemove)
	{
		allMessages.Remove(toRemove);
	}
}

}
