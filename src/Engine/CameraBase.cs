using UnityEngine;

namespace Engine
{
  /// <summary>
  /// A camera of the game's camera rig: it computes a point of view (POV) that a director, blender or modifier reads.
  /// A camera does not update itself: whoever shows it calls UpdateCamera (advance its state) and UpdateView
  /// (recompute its POV) each frame, or the camera does so from its own Update. It is initialised once, on Start or
  /// when first used, with its InitalPOV (by default the view it calculates).
  /// </summary>
  public abstract class CameraBase : MonoBehaviour
  {
    private POV m_pov;
    private bool m_initialised;

    /// <summary>
    /// The last computed view. Setting it from outside places the camera there (OnPOVSet lets it adjust its state).
    /// </summary>
    public POV POV
    {
      get
      {
        InitCamera();
        return m_pov;
      }
      set
      {
        InitCamera();
        m_pov = value;
        OnPOVSet( value );
      }
    }

    protected abstract POV CalculatePOV();

    /// <summary>
    /// The view the camera starts with.
    /// </summary>
    protected virtual POV InitalPOV()
    {
      return CalculatePOV();
    }

    protected virtual void OnInitialised()
    {
    }

    protected virtual void OnStart()
    {
    }

    protected virtual void OnUpdate()
    {
    }

    protected virtual void OnPOVSet( POV pov )
    {
    }

    protected virtual void Start()
    {
      OnStart();
      InitCamera();
    }

    public void InitCamera()
    {
      if( m_initialised )
        return;
      m_initialised = true;
      POV = InitalPOV();
      OnInitialised();
    }

    public void UpdateCamera()
    {
      InitCamera();
      OnUpdate();
    }

    public void UpdateView()
    {
      InitCamera();
      m_pov = CalculatePOV();
    }
  }
}
