/*
 * Turns on a list of objects one by one after Start. It waits the starting delay, then waits one
 * increment before each object, so with 0.5 and 0.1 the first object appears at 0.6 seconds and
 * the third at 0.8 seconds.
 */
#region Namespaces

using System.Collections;
using UnityEngine;

#endregion

/// <summary>
/// Delays the activation of a group of gameobjects with a matching increment.
/// </summary>
public class DelayActivation : MonoBehaviour
{
    #region Fields & Properties
    [SerializeField]
    GameObject[] GOs;
    [SerializeField]
    float _startingDelay = 0.5f;
    [SerializeField]
    float _delayIncrements = 0.1f;
    #endregion

    #region Methods
    private void Start()
    {
        StartCoroutine(DelayedStart());
    }

    private IEnumerator DelayedStart()
    {
        yield return new WaitForSeconds(_startingDelay);

        foreach (GameObject go in GOs)
        {
            yield return new WaitForSeconds(_delayIncrements);
            go.SetActive(true);
        }
    }
    #endregion
}
