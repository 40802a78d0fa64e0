/*
 * Base for cameras that alter BaseCamera's POV in ModifyPOV; while IsActive is false, a copy of
 * the base POV passes through unchanged.
 */
using UnityEngine;

namespace Engine
{
  public abstract class CameraModifier : CameraBase
  {
    public CameraBase BaseCamera;
    public bool IsActive = true;

    protected abstract POV ModifyPOV( CameraBase baseCamera );

    //=== implementation =====================================

    protected override POV CalculatePOV()
    {
      return IsActive ? ModifyPOV( BaseCamera ) : BaseCamera.POV.Clone();  
    }
  }
}
