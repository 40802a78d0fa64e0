/*
 * Exposes a copy of another camera's POV, and updates that camera during its own update. In the
 * editor outside play mode it also refreshes that camera when calculating; the result is null
 * without a camera or POV.
 */
using UnityEngine;
using Engine;

/// <summary>
/// For use in Editor utility only
/// </summary>
public class CameraPOVProvider : CameraBase
{
  public CameraBase Camera;

  protected override void OnUpdate()
  {
    base.OnUpdate();
    if( Camera != null )
    {
      Camera.UpdateCamera();
      Camera.UpdateView();
    }
  }

  protected override POV CalculatePOV()
  {
    if(Application.isEditor && !Application.isPlaying && Camera != null)
    {
      Camera.UpdateView();
    }
      return Camera != null ? Camera.POV != null ? Camera.POV.Clone() : null : null;
  }
}
