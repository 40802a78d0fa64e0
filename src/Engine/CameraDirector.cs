/*
 * Top-level camera that drives a CameraBlender and copies the result onto a Unity camera. Update
 * advances the blender, and LateUpdate writes the blended field of view, position and rotation to
 * UnityCamera. The director's own POV is a copy of the blender's, and Clear and Transition pass
 * straight through to the blender.
 */
using UnityEngine;
using Engine;

//Director acts like the Blender (sorta an end-point aggregating CameraBase instances)
//Ideally you'd have a singleton of these, handle all your game's camera transitions

namespace Engine
{
  [RequireComponent( typeof( CameraBlender ) )]
  [ExecuteInEditMode]
  public class CameraDirector : CameraBase
  {
    [SerializeField]
    private CameraBlender _cameraBlender;
    public Camera UnityCamera;

    private CameraBase m_previousActiveCamera = null;

    protected override void Start()
    {
      base.Start();
    }

    // Update is called once per frame
    public void Update()
    {
      if( _cameraBlender != null )
      {
        _cameraBlender.UpdateCamera();
        _cameraBlender.UpdateView();
      }
    }

    void LateUpdate()
    {
      POV pov = _cameraBlender != null ? _cameraBlender.POV : null;
      if( pov != null )
      {
        UnityCamera.fieldOfView = pov.FOV;
        UnityCamera.transform.position = pov.Position;
        UnityCamera.transform.rotation = pov.Orientation;
      }
    }

    public void Clear()
    {
      _cameraBlender.Clear();
    }

    public void Transition( CameraBase destination, IBlendFactor blend )
    {
      _cameraBlender.Transition( destination, blend );
    }

    protected override POV CalculatePOV()
    {
      // Cloned so that changes to the director's POV don't alter the blender's; the result is null
      // while the blender has no POV.
      return _cameraBlender.POV != null ? _cameraBlender.POV.Clone() : null;
    }
  }
}
