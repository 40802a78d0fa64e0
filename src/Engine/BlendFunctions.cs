using UnityEngine;

namespace Engine
{
  /// <summary>
  /// The curves a blend's weight follows from 0 to 1 over its duration.
  /// </summary>
  public enum BlendFunctions
  {
    Linear,
    EaseIn,
    EaseOut,
    EaseInOut,
  }

  public static class BlendFunctionExtensions
  {
    public static float Evaluate( this BlendFunctions function, float t )
    {
      t = Mathf.Clamp01( t );
      switch( function )
      {
        case BlendFunctions.EaseIn: return t * t;
        case BlendFunctions.EaseOut: return 1f - (1f - t) * (1f - t);
        case BlendFunctions.EaseInOut: return t * t * (3f - 2f * t);
        default: return t;
      }
    }
  }
}
