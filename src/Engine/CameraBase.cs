using UnityEngine;

namespace Engine
{
  /// <summary>
  /// A camera of the game's camera rig: it computes a point of view (POV) that a director or blender shows.
  /// UpdateCamera advances its own state; UpdateView recomputes its POV.
  /// </summary>
  public abstract class CameraBase : MonoBehaviour
  {
    private POV m_pov;
    private bool m_initialised;

    public POV POV
    {
      get
      {
        if( m_pov == null )
        {
          InitCamera();
          UpdateView();
        }
        return m_pov;
      }
      set
      {
        m_pov = value;
        OnPOVSet( value );
      }
    }

    protected abstract POV CalculatePOV();

    protected virtual void OnPOVSet( POV pov )
    {
    }

    protected virtual void OnInit()
    {
    }

    protected virtual void OnUpdate()
    {
    }

    protected virtual void Start()
    {
      InitCamera();
    }

    public void InitCamera()
    {
      if( m_initialised )
        return;
      m_initialised = true;
      OnInit();
    }

    public void UpdateCamera()
    {
      OnUpdate();
    }

    public void UpdateView()
    {
      POV = CalculatePOV();
    }
  }
}
