/*
 * Stores a BreadRecording as a ScriptableObject asset.
 */
using UnityEngine;

public class BreadGestureRecordingAsset : ScriptableObject
{
    public BreadRecording Recording;
}
