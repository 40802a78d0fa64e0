/*
 * Inspector data holder with two layer masks and a list of GameObjects, and no logic.
 */
using UnityEngine;
using System.Collections.Generic;

public class FindObjectsByLayerMask : MonoBehaviour
{
  public LayerMask MatchingLayer;
  public LayerMask OverrideLayer;
  public List<GameObject> FoundObjects;
}
