/*
 * Test harness that records gestures with a BreadGestureRecorder and replays them through a
 * BreadGesturePlayer, with each action named by an ExposedMethod field.
 */
using UnityEngine;

public class TestBreadGesturePlayback : MonoBehaviour
{
    public BreadGesturePlayer Player;
    public BreadGestureRecorder Recorder;

    [ExposedMethod("StartRecording")]
    public string TestStartRecording = "Start Recording";
    
    [ExposedMethod("StopRecording")]
    public string TestStopRecording = "Stop Recording";
    
    [ExposedMethod("StartPlaying")]
    public string TestStartPlaying = "Start Playing";
    
    [ExposedMethod("StopPlaying")]
    public string TestStopPlaying = "Stop Playing";
	
	public void StartPlaying()
    {
        // The player is handed the recorder's own Recording object, so it plays whatever the
        // recorder last captured.
        Player.Recording = Recorder.Recording;
        Player.StartPlaying();
    }
    
    public void StopPlaying()
    {
        Player.StopPlaying();
    }
    
    public void StartRecording()
    {
        Recorder.StartRecording();
    }
    
    public void StopRecording()
    {
        Recorder.StopRecording();
    }
}
