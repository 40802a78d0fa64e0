/*
 * Deactivates each listed GameObject in Awake, skipping null or destroyed entries, so they start
 * hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoDisableOnAwake : MonoBehaviour
{
  // SHOULD STAY AS PRIVATE SERIALIZED LIST
  [SerializeField]
  private List<GameObject> _gameObjects;

  private void Awake()
  {
    foreach (var go in _gameObjects)
    {
      if (go != null)
      {
        go.SetActive(false);
      }
    }
  }
}
