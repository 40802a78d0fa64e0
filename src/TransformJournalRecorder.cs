/*
 * Records one transform's local pose into a SkinnedMeshRecording, as a recording of a single bone:
 * a snapshot when recording starts and one each fixed step until it stops. A MeshJournalPlayer
 * with that transform as its only bone plays it back.
 */
using UnityEngine;

public class TransformJournalRecorder : MonoBehaviour
{
    public Transform Target;

    public SkinnedMeshRecording Recording = new SkinnedMeshRecording();

    bool m_isRecording;

    public bool IsRecording
    {
        get
        {
            return m_isRecording;
        }
    }

    float m_elapsedRecordTime;

    public void StartRecording()
    {
        m_isRecording = true;
        m_elapsedRecordTime = 0f;

        Recording.Clear();
        Recording.TakeSnapshot(m_elapsedRecordTime, Target);
    }

    public void StopRecording()
    {
        m_isRecording = false;
    }

    void FixedUpdate()
    {
        if (IsRecording)
        {
            m_elapsedRecordTime += Time.deltaTime;

            Recording.TakeSnapshot(m_elapsedRecordTime, Target);
        }
    }
}
