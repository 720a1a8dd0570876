/*
 * Holds a public, serialized list of Light components and nothing else.
 */
using UnityEngine;
using System.Collections.Generic;

public class LightGroup : MonoBehaviour {
  public List<Light> Lights = new List<Light>();
}
