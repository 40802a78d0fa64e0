/*
 * Records the bread's model pose, its gesture input and optional props into a BreadRecordingAsset.
 * It adds one recorder component per stream and starts them all in the same call. The recorders
 * write straight into the asset's recording objects, so the data stays in the asset after
 * StopRecording stops and destroys them. Recording starts only when the bread, its model and the
 * model's renderer are all present.
 */
using UnityEngine;

public class BreadJournalingRecorder : MonoBehaviour
{
    public BreadRecordingAsset Recording;
    /// <summary>
    /// This field is public and serialized, so a value of true left in the inspector makes
    /// StartRecording return at once until StopRecording runs.
    /// </summary>
    public bool IsRecording;
    public MeshRenderer SimpleProp;
    public SkinnedMeshRenderer SkinnedProp;
    
    private BreadControl Bread;
    
    private SkinnedMeshJournalRecorder m_meshRecorder;
    private BreadGestureRecorder m_inputRecorder;
    private TransformJournalRecorder m_propMeshRecorder;
    /// <summary>
    /// Although it has the same type as m_meshRecorder, this is a separate component; both live on
    /// this GameObject.
    /// </summary>
    private SkinnedMeshJournalRecorder m_propSkinnedMeshRecorder;
    
    public SkinnedMeshJournalRecorder MeshRecorder { get { return m_meshRecorder; } }
    public BreadGestureRecorder InputRecorder { get { return m_inputRecorder; } }
    
    void OnEnable()
    {
        
    }
    
    public void StartRecording()
    {
        if (IsRecording)
        {
            return;
        }
        
        if (m_meshRecorder == null)
        {
    	   m_meshRecorder = gameObject.AddComponent<SkinnedMeshJournalRecorder>();    
        }
        
        if (m_inputRecorder == null)
        {
    	   m_inputRecorder = gameObject.AddComponent<BreadGestureRecorder>();
        }

        // If this check fails, nothing starts and IsRecording stays false, but the recorders added
        // above stay on the GameObject.
        if (MeshRecorder != null && InputRecorder != null && Bread != null && Bread.Model != null && Bread.Model.Renderer != null)
        {
            MeshRecorder.Renderer = Bread.Model.Renderer;
            MeshRecorder.Recording = Recording.MeshRecording;
            
            InputRecorder.Bread = Bread;
            InputRecorder.Recording = Recording.InputRecording;

            if (SimpleProp != null)
            {
                if (m_propMeshRecorder == null)
                {
                    m_propMeshRecorder = gameObject.AddComponent<TransformJournalRecorder>();
                }

                m_propMeshRecorder.Target = SimpleProp.transform;
                m_propMeshRecorder.Recording = Recording.PropRecording;
                m_propMeshRecorder.StartRecording();
            }

            if (SkinnedProp != null)
            {
                if (m_propSkinnedMeshRecorder == null)
                {
                    m_propSkinnedMeshRecorder = gameObject.AddComponent<SkinnedMeshJournalRecorder>();
                }
                
                m_propSkinnedMeshRecorder.Recording = Recording.SkinnedPropRecording;
                m_propSkinnedMeshRecorder.Renderer = SkinnedProp;
                m_propSkinnedMeshRecorder.StartRecording();
            }

            // When started, the mesh recorder clears its recording and takes a first snapshot at
            // time 0.
            MeshRecorder.StartRecording();
            InputRecorder.StartRecording();

            IsRecording = true;
            enabled = true;
        }
        
    }
    
    public void StopRecording()
    {
        if (!IsRecording)
        {
            return;
        }
        
        if (MeshRecorder != null)
        {
            MeshRecorder.StopRecording();
            MeshRecorder.SafeDestroy();
        }
        
        if (InputRecorder != null)
        {
            InputRecorder.StopRecording();
            InputRecorder.SafeDestroy();
        }
        
        if (m_propMeshRecorder != null)
        {
            m_propMeshRecorder.StopRecording();
            m_propMeshRecorder.SafeDestroy();
        }

        if (m_propSkinnedMeshRecorder != null)
        {
            m_propSkinnedMeshRecorder.StopRecording();
            m_propSkinnedMeshRecorder.SafeDestroy();
        }

        // Clearing the flag lets a later StartRecording run again, re-adding recorders where
        // needed.
        IsRecording = false;
        enabled = false;
    }

    void Awake()
    {
        Bread = GetComponent<BreadControl>();
        
    }
}
