/*
 * Counts seconds of frame time between StartRecording and StopRecording, with StartRecording
 * resetting the count to zero. The ExposedMethod fields name those two methods.
 */
using UnityEngine;

public class BreadMotionRecorder : MonoBehaviour
{
    public BreadControl Bread;

    [ExposedMethod("StartRecording")]
    public string TestStartRecording = "Start Recording";
    
    [ExposedMethod("StopRecording")]
    public string TestStopRecording = "Stop Recording";
    
    float m_recordTime;
    bool m_recording;
	
	public void StartRecording()
    {
        m_recordTime = 0f;
        m_recording = true;
    }
    
    public void StopRecording()
    {
        m_recording = false;
    }
    
    void Update()
    {
        if (m_recording)
        {
            m_recordTime += Time.deltaTime;
        }
    }
}
