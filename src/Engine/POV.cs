/*
 * Camera viewpoint made of position, orientation and field of view, which cameras produce and
 * blenders interpolate. Blend and Clone always return new instances, so a caller can change the
 * result without touching the inputs.
 */
using UnityEngine;


namespace Engine
{  
  public class POV
  {
    public Vector3 Position;
    public Quaternion Orientation;

    /// <summary>
    /// Used when a POV is built with the parameterless constructor; None uses 45 instead.
    /// </summary>
    public float FOV = 70;

    public static readonly POV None = new POV( Vector3.zero, Quaternion.identity, 45.0f );

    public POV() { }
    public POV( Vector3 position, Quaternion orientation, float fov )
    {
      Position = position;
      Orientation = orientation;
      FOV = fov;
    }

    [System.Obsolete( "Incomplete" )]
    public class Modifier
    {
      public Vector3 DeltaPosition;
      public Quaternion DeltaOrientation;

      public Modifier() { }
      public Modifier( Vector3 position, Quaternion orientation )
      {
        DeltaPosition = position;
        DeltaOrientation = orientation;
      }

      public static POV.Modifier Blend( POV.Modifier a, POV.Modifier b, float pct )
      {
        POV.Modifier mod = new POV.Modifier();
        mod.DeltaPosition = Vector3.Lerp( a.DeltaPosition, b.DeltaPosition, pct );
        mod.DeltaOrientation = Quaternion.Slerp( a.DeltaOrientation, b.DeltaOrientation, pct );
        return mod;
      }
    }

    public POV Clone()
    {
      return new POV( Position, Orientation, FOV );
    }

    /// <summary>
    /// Linear blend that gives _a at alpha 0 and _b at alpha 1; for example, alpha 0.25 with FOVs
    /// of 40 and 80 gives 50. Orientation uses spherical interpolation.
    /// </summary>
    public static POV Blend( POV _a, POV _b, float _alpha )
    {
      POV pov = new POV();

      pov.Position = Vector3.Lerp( _a.Position, _b.Position, _alpha );
      pov.FOV = Mathf.Lerp( _a.FOV, _b.FOV, _alpha );
      pov.Orientation = Quaternion.Slerp( _a.Orientation, _b.Orientation, _alpha );

      return pov;
    }



    public override string ToString()
    {
      return string.Format( "P: {0}, R: {1}, F: {2}", Position, Orientation.eulerAngles, FOV );
    }
  }
}
