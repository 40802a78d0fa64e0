/*
 * Camera whose viewpoint follows a target transform: the orientation is the target's rotation
 * turned by a Euler offset, the position is the target's position plus an offset expressed in that
 * orientation, and the field of view comes from Fov.
 */
using UnityEngine;
using Engine;

public class AlignCamera : CameraBase
{
  [SerializeField]
  Transform _target;

  [System.Serializable]
  public class RotationOptions
  {
    public bool Enabled;
    public Vector3 Offset = Vector3.zero;
  }
	public RotationOptions Rotation = new RotationOptions();

  [System.Serializable]
  public class PositionOptions
  {
    public bool Enabled;
    public Vector3 Offset = Vector3.zero;
  }
  public PositionOptions Position = new PositionOptions();

  [System.Serializable]
  public class ScaleOptions
  {
    public bool Enabled;
    public Vector3 Offset = Vector3.one;
  }

  public float Fov = 40;

  /// <summary>
  /// A disabled channel keeps the new POV's default value; for example, a disabled position stays
  /// at Vector3.zero.
  /// </summary>
  protected override POV CalculatePOV()
  {
    POV pov = new POV();

    if( Rotation.Enabled )
      pov.Orientation = _target.rotation * Quaternion.Euler( Rotation.Offset );

    if( Position.Enabled )
      pov.Position = _target.position + (pov.Orientation * Position.Offset);

    pov.FOV = Fov;

    return pov;
  }
}
