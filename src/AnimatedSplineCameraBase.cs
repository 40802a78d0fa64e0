/*
 * Base for spline-driven cameras with Play, Pause and Stop. Subclasses set HasCompleted, and
 * Completed fires only when that value changes from false to true.
 */
using System;
using UnityEngine;
using Engine;

public abstract class AnimatedSplineCameraBase : CameraBase
{
  public SplineCamera Camera;

  public abstract void Play();
  public abstract void Pause();
  public abstract void Stop();

  private bool m_hasCompleted = false;
  public event Action<AnimatedSplineCameraBase> Completed;
  public bool HasCompleted
  {
    get { return m_hasCompleted; }
    protected set
    {
      if( m_hasCompleted != value )
      {
        m_hasCompleted = value;
        if( value && Completed != null )
          Completed.Invoke( this );
      }
    }
  }
}
