/*
 * Empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class BreadRecorder : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
         
    }
}
