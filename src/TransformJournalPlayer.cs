/*
 * Empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class TransformJournalPlayer : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
         
    }
}
