/*
 * Records a skinned renderer's local bone poses into Recording once per physics step while
 * recording is on.
 */
using UnityEngine;

public class SkinnedMeshJournalRecorder : MonoBehaviour
{
    public SkinnedMeshRenderer Renderer;
    
    public SkinnedMeshRecording Recording = new SkinnedMeshRecording();
    
    [ExposedMethod("StartRecording")]
    public string TestStartRecord = "Start Recording";
    
    [ExposedMethod("StopRecording")]
    public string TestStopRecord = "Stop Recording";
    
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
    	// Starting clears earlier samples and stores one at time 0, so the recording is never
    	// empty after a start.
    	m_elapsedRecordTime = 0f;

        Recording.Clear();
        Recording.TakeSnapshot(m_elapsedRecordTime, Renderer.bones);
    }
    
    public void StopRecording()
    { 
        m_isRecording = false;   
    }
    
    void FixedUpdate()
    {
        if (IsRecording)
        {
    		// Time.deltaTime here is the fixed step, so with a 0.02 step samples land at 0, 0.02,
    		// 0.04 and so on.
    		m_elapsedRecordTime += Time.deltaTime;

        	Recording.TakeSnapshot(m_elapsedRecordTime, Renderer.bones);
        }
    }
}
