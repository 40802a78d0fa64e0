/*
 * Diagnostic component that, every frame, rebuilds BadSmashables as the Smashables in the scene
 * that have no smashedPrefab, so the list can be watched in the inspector.
 */
using System.Collections.Generic;

using UnityEngine;

public class DebugSmashables : MonoBehaviour
{
  public List<Smashable> BadSmashables = new List<Smashable>();

  // Update is called once per frame
  private void Update()
  {
    Smashable[] smashables = GameObject.FindObjectsOfType<Smashable>();

    // Clearing first means objects drop off the list as soon as their prefab is assigned.
    BadSmashables.Clear();

    if (smashables != null)
    {
      foreach (Smashable smashable in smashables)
      {
        if (smashable.smashedPrefab == null)
        {
          BadSmashables.Add(smashable);
        }
      }
    }
  }
}
