/*
 * Base for Xbox 360 pad devices: it holds empty button and axis dictionaries for a subclass to
 * fill, answers lookups from them, and reports IsConnected as always true; its constructor ignores
 * padIndex, and Update does nothing.
 */
namespace Engine.Input.Devices.XBox360
{
    using Engine.Input.Devices.Mechanisms;
    using System.Collections.Generic;

    public class XBox360Xbox360GamepadDevice : InputDevice, IXbox360Gamepad
    {
        protected Dictionary<Button, IInputButton> m_buttons = new Dictionary<Button, IInputButton>();
        protected Dictionary<Axis, IInputAxis> m_axis = new Dictionary<Axis, IInputAxis>();

        public XBox360Xbox360GamepadDevice(int padIndex)
        {
        }

        public bool IsConnected
        {
            get { return true; }
        }

        public IInputButton Button(Button button)
        {
            return m_buttons[button];
        }

        public IInputAxis Axis(Axis axis)
        {
            return m_axis[axis];
        }

        public virtual void Update()
        {
        }
    }
}
