/*
 * Plays a SkinnedMeshRecording onto an explicit list of bone transforms, applying sample bone i to
 * Bones[i]. Play freezes physics on the bones and starts the clock. Each FixedUpdate advances
 * elapsed time by PlaySpeed, then loops or finishes past EndTime, or otherwise applies the
 * interpolated pose.
 */
using UnityEngine;

public class MeshJournalPlayer : MonoBehaviour
{
	public Transform[] Bones;
	public float PlaySpeed = 1f;
	
	public bool Looping;
	
	[HideInInspector]
	/// <summary>
    /// Must be in FixedTime
    /// </summary>
	public float StartTime;
	
	[HideInInspector]
    /// <summary>
    /// Must be in FixedTime
    /// </summary>
	public float EndTime;
	
	SkinnedMeshRecording m_recording;
	
	[SerializeField]
	float m_elapsedPlayTime;
	
	[SerializeField]
	bool m_isPlaying;
	bool m_isFinished;
	
	public SkinnedMeshRecording Recording
	{
		get
		{
			return m_recording;
		}
		set
		{
			m_recording = value;
			StartTime = 0f;
			EndTime = m_recording.LastSampleTime;
		}
	}
	
	public float ElapsedTime
	{
		get
		{
			return m_elapsedPlayTime;
		}
		set
		{
			m_elapsedPlayTime = value;
		}
	}
	
	public bool IsPlaying
	{
		get
		{
			return m_isPlaying;
		}
	}
	
	public bool IsFinished
	{
		get
		{
			return m_isFinished;
		}
	}
	
	public void Play(SkinnedMeshRecording recording)
	{
		Play(recording, StartTime);
	}
	
	public void Play(SkinnedMeshRecording recording, float startTime)
	{
		// Bodies become kinematic and colliders are disabled on every object EnumerateWithChildren
		// visits from each bone, so physics does not fight the written poses.
		foreach (var bone in Bones)
        {
            bone.gameObject.EnumerateWithChildren(o =>
			{
            	var rigidbody = o.GetComponent<Rigidbody>();
                if (rigidbody != null)
                {
                    rigidbody.isKinematic = true;
                }
                var colliders = o.GetComponents<Collider>();

                foreach (var collider in colliders)
                {
                    collider.enabled = false;
                }
            }, true);
        }
		
		m_isFinished = false;
		
		// EndTime is reset only for a different recording, and StartTime is left as it is.
		if (recording != null && recording != m_recording)
		{
			EndTime = recording.LastSampleTime;
		}
		m_recording = recording;
		m_elapsedPlayTime = startTime;
		m_isPlaying = true;
	}
	
	public void Stop()
	{
		m_isPlaying = false;
	}
	
	void FixedUpdate()
	{
		if (m_isPlaying)
		{
			// Inside FixedUpdate, Time.deltaTime is the fixed step, so at speed 1 with a 0.02 step
			// the clock moves 0.02 per call.
			m_elapsedPlayTime += PlaySpeed * Time.deltaTime;
		}
		
		if (m_recording != null)
		{
			if (m_elapsedPlayTime > EndTime)
			{
				if (Looping)
				{
					m_elapsedPlayTime = StartTime;
				}
				else
				{
					m_isFinished = true;
					m_isPlaying = false;
				}
			}
			else
			{
				// The pose is applied even while stopped, so a caller that sets ElapsedTime
				// directly can drive this player, as BreadJournalingPlayer does.
				var sample = m_recording.Query(m_elapsedPlayTime);
				
				for (int i = 0; i < Bones.Length; ++i)
	        	{
		            var bone = Bones[i];
	    	        
					bone.transform.localPosition = sample.Pose[i].Position;
					bone.transform.localRotation = sample.Pose[i].Rotation;
	        	}
			}
		}
	}
}
