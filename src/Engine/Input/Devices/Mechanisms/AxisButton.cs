/*
 * Makes an axis act as a button, pressed on each sample exactly when the supplied condition
 * returns true for the axis.
 */
using System;

namespace Engine.Input.Devices.Mechanisms {
	
  public class AxisButton : Button {
    private IInputAxis m_axis;
    private Func<IInputAxis, bool> m_condition;
    
    public AxisButton(IInputAxis axis, Func<IInputAxis, bool> condition) : base() {
      m_axis = axis;
      m_condition = condition;
    }
    
    public override void Sample() {
      base.Sample();
      CurrentState.IsPressed = m_condition(m_axis);
    }
  }
}
