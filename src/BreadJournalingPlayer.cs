/*
 * Plays a BreadRecordingAsset back on the bread on the same GameObject by adding helper players:
 * one for the bread's skinned mesh, one for recorded gestures, and optional ones for a plain prop
 * transform and a skinned prop. The bread mesh player acts as the clock. Each FixedUpdate copies
 * its elapsed time into the gesture and prop players and pushes this component's StartTime and
 * EndTime into it. StartPlaying wires everything up through a coroutine, and StopPlaying stops and
 * destroys every helper.
 */
using UnityEngine;
using System.Collections;

public class BreadJournalingPlayer : MonoBehaviour
{
    public BreadRecordingAsset Recording;
    public bool Looping;

    public float Delay;
    public bool AutoPlay = true;

    [Edit.ReadOnly]
    public bool IsPlaying;
    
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
	
	public SkinnedMeshRenderer SkinnedPropMesh;
    public Transform PropMesh;
	
	private SkinnedMeshJournalPlayer m_meshPlayer;
    private BreadGesturePlayer m_inputPlayer;
	
	private MeshJournalPlayer m_simplePropPlayer;
    /// <summary>
    /// This is a second SkinnedMeshJournalPlayer on the same GameObject, so these fields, not
    /// GetComponent, tell it apart from m_meshPlayer.
    /// </summary>
    private SkinnedMeshJournalPlayer m_skinnedPropPlayer;
	
	public SkinnedMeshJournalPlayer MeshPlayer { get { return m_meshPlayer; } }
	public BreadGesturePlayer InputPlayer { get { return m_inputPlayer; } }
	
    private BreadControl m_bread;
	
	public void StartPlaying(bool restart = false)
	{
		StartCoroutine(PlayRoutine(restart, Delay));
	}
	
	/// <summary>
	/// Code before the yield runs during the StartCoroutine call. With restart false while already
	/// playing, the routine changes nothing.
	/// </summary>
	private IEnumerator PlayRoutine(bool restart, float delay)
	{
		if (!IsPlaying || restart)
		{
			IsPlaying = true;
			
			if (m_meshPlayer == null)
            {
    	        m_meshPlayer = gameObject.AddComponent<SkinnedMeshJournalPlayer>();    
            }

            if (m_inputPlayer == null)
            {
                m_inputPlayer = gameObject.AddComponent<BreadGesturePlayer>();
            }

            if (m_meshPlayer != null && m_inputPlayer != null)
            {
                m_meshPlayer.Renderer = m_bread.Model.Renderer;
                m_meshPlayer.Recording = Recording.MeshRecording;
                m_meshPlayer.Looping = Looping;

                m_inputPlayer.Bread = m_bread;
                m_inputPlayer.Recording = Recording.InputRecording;

                m_meshPlayer.Play(StartTime);
                m_inputPlayer.StartPlaying();

                if (PropMesh != null)
                {
                    if (m_simplePropPlayer == null)
                    {
                        m_simplePropPlayer = gameObject.AddComponent<MeshJournalPlayer>();
                    }
                    
                    // Sample bone 0 drives PropMesh, so the prop recording must store its pose at
                    // index 0. Play(recording) below replaces EndTime with the prop recording's
                    // end when that recording is new to this player.
                    m_simplePropPlayer.Bones = new Transform[]{ this.PropMesh } ;

                    m_simplePropPlayer.Recording = Recording.PropRecording;
                    m_simplePropPlayer.StartTime = Recording.MeshRecording.FirstSampleTime;
                    m_simplePropPlayer.EndTime =  Recording.MeshRecording.LastSampleTime;

                    m_simplePropPlayer.Play(Recording.PropRecording);
                }
                
                if (SkinnedPropMesh != null)
                {
                    if (m_skinnedPropPlayer == null)
                    {
                        m_skinnedPropPlayer = gameObject.AddComponent<SkinnedMeshJournalPlayer>();
                    }

                    m_skinnedPropPlayer.Renderer = SkinnedPropMesh;
                    m_skinnedPropPlayer.Recording = Recording.SkinnedPropRecording;
                    
                    m_skinnedPropPlayer.StartTime = Recording.MeshRecording.FirstSampleTime;
                    m_skinnedPropPlayer.EndTime =  Recording.MeshRecording.LastSampleTime;
                    m_skinnedPropPlayer.Play(StartTime);
                }
            }

            // The stopped mesh player sits at elapsed time 0, so FixedUpdate keeps applying the
            // first pose and holds gestures and props there too. After delay seconds, Play()
            // resumes from the mesh player's StartTime.
            if (delay > 0f && m_meshPlayer != null)
            {
                m_meshPlayer.Stop();    
                m_meshPlayer.ElapsedTime = 0f;
                yield return new WaitForSeconds(delay);
                m_meshPlayer.Play();
            }
		}
        
	}
	
	public void StopPlaying()
	{
		if (!IsPlaying)
		{
			return;
		}
		
		if (m_meshPlayer != null)
        {
            m_meshPlayer.Stop();
            m_meshPlayer.SafeDestroy();
        }

        if (m_inputPlayer != null)
        {
            m_inputPlayer.StopPlaying();
            m_inputPlayer.SafeDestroy();
        }
        
        if (m_simplePropPlayer != null)
        {
            m_simplePropPlayer.Stop();
            m_simplePropPlayer.SafeDestroy();
        }

        if (m_skinnedPropPlayer != null)
        {
            m_skinnedPropPlayer.Stop();
            m_skinnedPropPlayer.SafeDestroy();
        }

		IsPlaying = false;
	}
	
	/// <summary>
	/// The StartTime and EndTime written here override whatever the mesh player's Recording setter
	/// or Play put there.
	/// </summary>
	void FixedUpdate()
	{
		if (IsPlaying && m_inputPlayer != null && m_meshPlayer != null)
		{
			m_inputPlayer.PlayTime = m_meshPlayer.ElapsedTime;
			
			m_meshPlayer.StartTime = StartTime;
			m_meshPlayer.EndTime = EndTime;
			
            if (m_simplePropPlayer != null)
            {
                m_simplePropPlayer.ElapsedTime = m_meshPlayer.ElapsedTime;
            }

            if (m_skinnedPropPlayer != null)
            {
                m_skinnedPropPlayer.ElapsedTime = m_meshPlayer.ElapsedTime;
            }
		}
	}
    
    /// <summary>
    /// Playback may start here, so BreadControl and its Model.Renderer must already be usable when
    /// this Awake runs.
    /// </summary>
    void Awake()
    {
        m_bread = GetComponent<BreadControl>();

        if (AutoPlay)
        {
            StartPlaying(true);
        }
    }
}
