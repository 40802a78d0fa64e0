/*
 * Copies a CameraBase's current viewpoint onto this object after the frame's updates, in edit mode
 * too. The rotation becomes the viewpoint orientation turned by a Euler offset, and the position
 * becomes the viewpoint position plus an offset in that orientation.
 */
using System;
using UnityEngine;
using Engine;

[ExecuteInEditMode]
public class AlignTransformToCamera : MonoBehaviour
{
  [SerializeField]
  CameraBase _camera;

  [Serializable]
  public class RotationOptions
  {
    public bool Enabled;
    public Vector3 Offset = Vector3.zero;
  }
	public RotationOptions Rotation = new RotationOptions();

  [Serializable]
  public class PositionOptions
  {
		public bool Enabled;
    public Vector3 Offset = Vector3.zero;
  }
  public PositionOptions Position = new PositionOptions();

  [Serializable]
  public class ScaleOptions
  {
    public bool Enabled;
    public Vector3 Offset = Vector3.one;
  }
  
  /// <summary>
  /// Does nothing while no camera is set or the camera has no POV yet.
  /// </summary>
  void LateUpdate()
  {
    if( _camera != null && _camera.POV != null )
    {
      if( Rotation.Enabled )
        transform.rotation = _camera.POV.Orientation * Quaternion.Euler( Rotation.Offset );

      if( Position.Enabled )
        transform.position = _camera.POV.Position + (_camera.POV.Orientation * Position.Offset);
    }
  }
}
