/*
 * Fires an AxisGesture when the condition on the axis becomes true. While the condition stays
 * true, it fires again each time more than Timeout seconds have passed since the last firing.
 * IsPerforming is true only on a firing frame.
 */
using System;
using UnityEngine;

namespace Engine.Input.Gestures.Gamepad {
  public class AxisGestureListener : GestureListener<AxisGesture> {
    private float m_lastPerformTime;
    
    public override bool IsPerforming { get { return m_isPerforming; } }

    public float Timeout;
    public IInputAxis Axis;
    private Func<IInputAxis, bool> Condition;
    
    private bool m_wasPerforming;
    private bool m_isPerforming;

    public AxisGestureListener(IInputAxis axis, Func<IInputAxis, bool> condition, float timeout = 0f) {
      Axis = axis;
      Condition = condition;
      Timeout = timeout;
    }

    public override void Update() {
      base.Update();

      // For example, with Timeout 0.5 and the axis held, firings come at about 0 s, 0.5 s and 1.0
      // s; with the default 0, one comes nearly every frame.
      if (m_wasPerforming && (Time.realtimeSinceStartup - m_lastPerformTime) > Timeout) {
        m_wasPerforming = false;
      }

      bool isPerforming = Condition(Axis);
      if (isPerforming && !m_wasPerforming) {
        m_isPerforming = true;
        m_lastPerformTime = Time.realtimeSinceStartup;
        Notify(new AxisGesture(Axis));
      } else {
        m_isPerforming = false;
      }
      
      m_wasPerforming = isPerforming;
    }
  }
}
