/*
 * Empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class SkinnedMeshRecorder : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
         
    }
}
