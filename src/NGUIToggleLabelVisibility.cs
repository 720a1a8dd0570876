using UnityEngine;

//flips the label to its opposite bool value when called upon
//normally called by methods attached to OnClick() property

[RequireComponent(typeof(UILabel))]
public class NGUIToggleLabelVisibility : MonoBehaviour {

  private UILabel label;
  
	// Use this for initialization
	void Start () {
    label = GetComponent<UILabel>();
	}
  
  public void ToggleVisibility()
  {
    // Inverts the current state, so it works whatever the label's initial enabled value.
    label.enabled = !label.enabled;
  }
}
