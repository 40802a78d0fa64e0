/*
 * Empty MonoBehaviour marked with the Obsolete attribute; it holds no data.
 */
using UnityEngine;

[System.Obsolete]
public class RigidBodyRecording : MonoBehaviour
{
    
}
