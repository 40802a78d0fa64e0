/*
 * Serializable pair of a blend function and a duration, with the duration defaulting to 0.2
 * seconds.
 */
using System;

using UnityEngine;
  
namespace Engine
{
  [Serializable]
  public class BlendParams
  {
    public BlendFunctions BlendFunction;
    public float Duration = .2f;

    public BlendParams()
    {
    }

    public BlendParams(float _duration)
    {
      Duration = _duration;
    }

    public BlendParams(float _duration, BlendFunctions _blendFunc)
    {
      Duration = _duration;
      BlendFunction = _blendFunc;
    }   

    /// <summary>
    /// A single shared zero-duration instance, so writing to its fields changes it for every user.
    /// </summary>
    public static BlendParams Immediate = new BlendParams(0.0f);
  }
}
