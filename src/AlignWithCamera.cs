/*
 * Keeps this object facing the main camera. When every position, rotation and scale option of the
 * base AlignTransform is off or neutral, a fast path skips the base alignment, places the object
 * and looks at the camera. Otherwise the base alignment runs, the camera-relative Offset is added,
 * and the rotation copies the camera's Euler angles with any unwanted axis zeroed.
 */
using UnityEngine;
using Engine;

public class AlignWithCamera : AlignTransform
{
  public Vector3 Offset;

  public bool Pitch = true;
  public bool Yaw = true;
  public bool Roll = true;

  bool fastpath;
  Vector3 appliedOffset;
  PetrolStationExplosionTransition petrolExplo;
  void Awake()
  {
    bool p = !Position.Enabled || (Position.Enabled && Position.Offset == Vector3.zero);
    bool r = !Rotation.Enabled || (Rotation.Enabled && Rotation.Offset == Vector3.zero);
    bool s = !Scale.Enabled || (Scale.Enabled && Scale.Offset == Vector3.one);
    // This is decided once in Awake, so option changes made later don't switch between the two
    // paths.
    fastpath = p && r && s;
  }
	protected override void LateUpdate()
	{
    if( fastpath )
    {
      if( Camera.main != null )
      {
        if(TargetTM != null)
        {
          transform.position = TargetTM.position;
          appliedOffset = Vector3.zero;
        }
        else
        {
          Vector3 o = Camera.main.transform.rotation * Offset;
          transform.position = transform.position - appliedOffset + o;
          appliedOffset = o;
        }

        transform.LookAt( Camera.main.transform );
      }

      return;
    }

    base.LateUpdate();

    if(Camera.main)
    {  
      // The base alignment resets the position only with a target and position alignment on; else the
      // last frame's offset is taken off before this frame's is added.
      Vector3 o = Camera.main.transform.rotation * Offset;
      transform.position = transform.position - (TargetTM != null && Position.Enabled ? Vector3.zero : appliedOffset) + o;
      appliedOffset = o;
    
      Vector3 angles = Camera.main.transform.rotation.eulerAngles; 
      Vector3 newAngles = new Vector3(Pitch ? angles.x : 0, Yaw ? angles.y : 0, Roll ? angles.z : 0);
      Quaternion newRotation = Quaternion.Euler(newAngles);  
      this.transform.rotation = newRotation;
    }
  }
}
