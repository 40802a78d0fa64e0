/*
 * Base for gesture recognisers. Constructing one registers it with GestureEngine, subclasses
 * override Update and IsPerforming, and Notify passes recognised gestures to Handlers.
 */
using System;
using Engine.Input;

public abstract class GestureListener<T> : IGestureListener where T: Engine.Input.InputGesture {
  public event Action<Engine.Input.InputGesture> Handlers;
  
  protected GestureListener() {
    GestureEngine.Add(this);
  }

  public virtual bool IsPerforming { get { return false; } }

  /// <summary>
  /// Unregistering happens only when the garbage collector finalises the listener.
  /// </summary>
  ~GestureListener() {
    GestureEngine.Remove(this);
  }

  protected void Notify(T gesture) {
    if (Handlers != null) {
      Handlers(gesture);
    }
  }

  public virtual void Update() {
  }
}
