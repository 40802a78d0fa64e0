/*
 * Builds the Mac button and axis layout for one Xbox 360 pad index, then registers every created
 * button and axis as a mechanism so the device's Sample updates them. Face, shoulder, menu, stick
 * and d-pad buttons read Unity joystick buttons, while sticks and triggers read named Unity axes.
 * The triggers also act as buttons, and the d-pad also acts as two axes built from its buttons.
 */
using Engine.Input.Devices.Mechanisms;

namespace Engine.Input.Devices.XBox360 {
  using System;
  
  public class XBox360Xbox360GamepadDeviceMac : XBox360Xbox360GamepadDevice {
    
    public XBox360Xbox360GamepadDeviceMac(int padIndex) : base(padIndex) {
      // Any exception stops the mapping at that point and is discarded. Entries added before it
      // stay in place and are still registered below.
      try {
        m_buttons.Add(Engine.Input.Devices.XBox360.Button.A, new GamepadButton(padIndex, 16));
        m_buttons.Add(Engine.Input.Devices.XBox360.Button.B, new GamepadButton(padIndex, 17));
        m_buttons.Add(Engine.Input.Devices.XBox360.Button.X, new GamepadButton(padIndex, 18));
        m_buttons.Add(Engine.Input.Devices.XBox360.Button.Y, new GamepadButton(padIndex, 19));
        
        m_buttons.Add(Engine.Input.Devices.XBox360.Button.LeftBumper, new GamepadButton(padIndex, 13));
        m_buttons.Add(Engine.Input.Devices.XBox360.Button.RightBumper, new GamepadButton(padIndex, 14));
        
        m_buttons.Add(Engine.Input.Devices.XBox360.Button.Back, new GamepadButton(padIndex, 10));
        m_buttons.Add(Engine.Input.Devices.XBox360.Button.Start, new GamepadButton(padIndex, 9));

        m_buttons.Add(Engine.Input.Devices.XBox360.Button.LeftStick, new GamepadButton(padIndex, 11));
        m_buttons.Add(Engine.Input.Devices.XBox360.Button.RightStick, new GamepadButton(padIndex, 12));
        m_buttons.Add(Engine.Input.Devices.XBox360.Button.DPadUp, new GamepadButton(padIndex, 5));
        m_buttons.Add(Engine.Input.Devices.XBox360.Button.DPadDown, new GamepadButton(padIndex, 6));
        m_buttons.Add(Engine.Input.Devices.XBox360.Button.DPadLeft, new GamepadButton(padIndex, 7));
        m_buttons.Add(Engine.Input.Devices.XBox360.Button.DPadRight, new GamepadButton(padIndex, 8));

        // Axis names embed the pad index; for example, pad 1 gives XBox360Mac1_LeftAnalogH.
        m_axis.Add(Engine.Input.Devices.XBox360.Axis.LeftStickH, new UnityInputAxis(string.Format("XBox360Mac{0}_LeftAnalogH", padIndex)));
        m_axis.Add(Engine.Input.Devices.XBox360.Axis.LeftStickV, new UnityInputAxis(string.Format("XBox360Mac{0}_LeftAnalogV", padIndex)));
        m_axis.Add(Engine.Input.Devices.XBox360.Axis.RightStickH, new UnityInputAxis(string.Format("XBox360Mac{0}_RightAnalogH", padIndex)));
        m_axis.Add(Engine.Input.Devices.XBox360.Axis.RightStickV, new UnityInputAxis(string.Format("XBox360Mac{0}_RightAnalogV", padIndex)));
        
        // The trigger axes are kept in locals so the same objects back both the trigger axes and
        // the trigger buttons.
        var leftTriggerAxis = new UnityInputAxis(string.Format("XBox360Mac{0}_LeftTrigger", padIndex));
        var rightTriggerAxis = new UnityInputAxis(string.Format("XBox360Mac{0}_RightTrigger", padIndex));
        
        m_axis.Add(Engine.Input.Devices.XBox360.Axis.LeftTrigger, leftTriggerAxis);
        m_axis.Add(Engine.Input.Devices.XBox360.Axis.RightTrigger, rightTriggerAxis);
        
        // A trigger counts as pressed only when its value AlmostEquals 1 with tolerance 0.01, so a
        // partly pulled trigger stays released.
        Func<IInputAxis, bool> condition = (axis) => {
          return (axis.Value.AlmostEquals(1f, 0.01f));
        };
        
        m_buttons.Add(Engine.Input.Devices.XBox360.Button.LeftTrigger, new AxisButton(leftTriggerAxis, condition));
        m_buttons.Add(Engine.Input.Devices.XBox360.Button.RightTrigger, new AxisButton(rightTriggerAxis, condition));

        // These look up the d-pad buttons added above, so they must stay after those Add calls.
        m_axis.Add(Engine.Input.Devices.XBox360.Axis.DPadH, new ButtonAxis(m_buttons[Engine.Input.Devices.XBox360.Button.DPadLeft], m_buttons[Engine.Input.Devices.XBox360.Button.DPadRight], false));
        m_axis.Add(Engine.Input.Devices.XBox360.Axis.DPadV, new ButtonAxis(m_buttons[Engine.Input.Devices.XBox360.Button.DPadUp], m_buttons[Engine.Input.Devices.XBox360.Button.DPadDown], false));
      } catch(Exception) { }

      // All buttons are registered before any axis, so each Sample pass updates the buttons,
      // including the trigger buttons, ahead of the axes.
      foreach(var kv in m_buttons) {
        AddMechanisms(kv.Value);
      }
      
      foreach(var kv in m_axis) {
        AddMechanisms(kv.Value);
      }
    }
  }
}
