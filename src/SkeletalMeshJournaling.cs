/*
 * Inspector harness for recording, playing, saving, loading and clearing one skinned mesh, with
 * each action named by an ExposedMethod field. It delegates to a SkinnedMeshJournalRecorder, a
 * SkinnedMeshJournalPlayer and a serializer.
 */
using UnityEngine;

/// <summary>
/// RequireComponent makes Unity add both components when they are missing, and Awake then fetches
/// them, replacing any inspector assignment.
/// </summary>
[RequireComponent(typeof(SkinnedMeshJournalRecorder))]
[RequireComponent(typeof(SkinnedMeshJournalPlayer))]
public class SkeletalMeshJournaling : MonoBehaviour 
{
	public SkinnedMeshRenderer Renderer;
	
	public SkinnedMeshJournalPlayer Player;
	
	public SkinnedMeshJournalRecorder Recorder;
	
	public SkinnedMeshJournalSerializer Serializer = new SkinnedMeshJournalSerializer();
	
	public float PlayTime;
	public string SavePath;
	
	bool m_isRecording;
	float m_elapsedRecordTime;
	
	SkinnedMeshRecording m_recording;
		
	[ExposedMethod("StartRecording")]
	public string TestStartRecord = "Start Record";
	
	[ExposedMethod("StopRecording")]
	public string TestStopRecord = "Stop Record";
	
	[ExposedMethod("StartPlayback")]
	public string TestStartPlay = "Start Play";
	
	[ExposedMethod("StopPlayback")]
	public string TestStopPlay = "Stop Play";
	
	[ExposedMethod("Save")]
	public string TestSave = "Save";
	
	[ExposedMethod("Load")]
    public string TestLoad = "Load";
    
    [ExposedMethod("Clear")]
    public string TestClear = "Clear";
	
	public void StartRecording()
	{
		Recorder.StartRecording();
	}
	
	public void StopRecording()
	{
		Recorder.StopRecording();
	}
	
	public void StartPlayback()
	{
		Player.Play();
	}
	
	public void StopPlayback()
	{
		Player.Stop();
	}
	
	public void Save()
	{
		// Writes to SavePath synchronously. OnSaved runs after the file is closed and does
		// nothing.
		Serializer.Write(Recorder.Recording, SavePath, OnSaved);
	}

    public void Clear()
    {
        Recorder.Recording = null;
    }
	
	public void Load()
	{
		// Loaded data replaces the recorder's Recording, while the player keeps whatever Recording
		// it was given.
		Serializer.Read(SavePath, OnLoaded);
	}
	
	void OnLoaded(SkinnedMeshRecording skinnedMeshRecording)
	{
		Recorder.Recording = skinnedMeshRecording;
	}
	
	void OnSaved()
	{
		
	}
	
	void Awake()
	{
		Player = GetComponent<SkinnedMeshJournalPlayer>();
		Recorder = GetComponent<SkinnedMeshJournalRecorder>();
	}
	
	void Update ()
	{
		
	}
}
