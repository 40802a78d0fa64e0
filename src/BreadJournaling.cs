/*
 * Gathers, for one bread, a recording asset and the recorders and players for its skinned mesh and
 * its gesture input.
 */
using UnityEngine;

public class BreadJournaling : MonoBehaviour
{
    public BreadControl Bread;

    public BreadRecordingAsset Recording;
    public SkinnedMeshJournalRecorder BreadMeshRecorder;
    public BreadGestureRecorder BreadInputRecorder;

    public SkinnedMeshJournalPlayer BreadMeshPlayer;
    public BreadGesturePlayer BreadInputPlayer;

    public void StartRecording()
    {
    }
}
