/*
 * Shows the parent TriggerLevel's levelName as this object's TextMesh text, set once in Start.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class TriggerText : MonoBehaviour
{
    private TriggerLevel level;
    private TextMesh textMesh;

    // Use this for initialization
    void Start()
    {
        // A TriggerLevel must be on the direct parent.
        level = transform.parent.GetComponent<TriggerLevel>();
        textMesh = GetComponent<TextMesh>();
        textMesh.text = level.levelName;
    }
}
