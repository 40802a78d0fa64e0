/*
 * Presents whichever device InControl reports as InputManager.ActiveDevice as a fixed gamepad with
 * named buttons, stick axes, and 2D sticks and D-pad. The constructor wraps each control in a
 * small adapter that holds a lambda, so the ActiveDevice lookup happens on every Sample rather
 * than once, and a change of active device is picked up on the next sample. Every adapter is
 * registered with AddMechanisms, and Button, Axis1D and Axis2D return them by key. The three
 * nested adapter classes copy InControl's pressed flag, float value or vector into engine state
 * when sampled.
 */
namespace Engine.Input.Devices.Generic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Engine.Input.Devices.Mechanisms;
    using InControl;
    using UnityEngine;

    public class GenericGamepad : Engine.Input.InputDevice, IGenericConsoleGamepad, IDevice, IGamepad
    {
        protected Dictionary<Buttons, IInputButton> m_buttons = new Dictionary<Buttons, IInputButton>();
        protected Dictionary<Axis1D, IInputAxis> m_axis1d = new Dictionary<Axis1D, IInputAxis>();
        protected Dictionary<Axis2D, IInputAxis2D> m_axis2d = new Dictionary<Axis2D, IInputAxis2D>();

        public GenericGamepad()
        {
            // Triggers appear here only as buttons driven by InControl's pressed state; their
            // analog value has no Axis1D entry.
            m_buttons.Add(
                Buttons.Action1,
                new InControlButton(() => InputManager.ActiveDevice.Action1));
            m_buttons.Add(
                Buttons.Action2,
                new InControlButton(() => InputManager.ActiveDevice.Action2));
            m_buttons.Add(
                Buttons.Action3,
                new InControlButton(() => InputManager.ActiveDevice.Action3));
            m_buttons.Add(
                Buttons.Action4,
                new InControlButton(() => InputManager.ActiveDevice.Action4));
            m_buttons.Add(
                Buttons.LeftStick,
                new InControlButton(() => InputManager.ActiveDevice.LeftStickButton));
            m_buttons.Add(
                Buttons.RightStick,
                new InControlButton(() => InputManager.ActiveDevice.RightStickButton));
            m_buttons.Add(
                Buttons.LeftBumper,
                new InControlButton(() => InputManager.ActiveDevice.LeftBumper));
            m_buttons.Add(
                Buttons.RightBumper,
                new InControlButton(() => InputManager.ActiveDevice.RightBumper));
            m_buttons.Add(
                Buttons.LeftTrigger,
                new InControlButton(() => InputManager.ActiveDevice.LeftTrigger));
            m_buttons.Add(
                Buttons.RightTrigger,
                new InControlButton(() => InputManager.ActiveDevice.RightTrigger));
            m_buttons.Add(
                Buttons.DPadUp,
                new InControlButton(() => InputManager.ActiveDevice.DPadUp));
            m_buttons.Add(
                Buttons.DPadDown,
                new InControlButton(() => InputManager.ActiveDevice.DPadDown));
            m_buttons.Add(
                Buttons.DPadLeft,
                new InControlButton(() => InputManager.ActiveDevice.DPadLeft));
            m_buttons.Add(
                Buttons.DPadRight,
                new InControlButton(() => InputManager.ActiveDevice.DPadRight));

            // Axis1D and Axis2D are written fully qualified because this class declares methods
            // with those names, which a simple name in an expression would resolve to first.
            m_axis1d.Add(
                Engine.Input.Devices.Generic.Axis1D.LeftStickH,
                new InControlRange(() => InputManager.ActiveDevice.LeftStickX));
            m_axis1d.Add(
                Engine.Input.Devices.Generic.Axis1D.LeftStickV,
                new InControlRange(() => InputManager.ActiveDevice.LeftStickY));
            m_axis1d.Add(
                Engine.Input.Devices.Generic.Axis1D.RightStickH,
                new InControlRange(() => InputManager.ActiveDevice.RightStickX));
            m_axis1d.Add(
                Engine.Input.Devices.Generic.Axis1D.RightStickV,
                new InControlRange(() => InputManager.ActiveDevice.RightStickY));

            m_axis2d.Add(
                Engine.Input.Devices.Generic.Axis2D.LeftStick,
                new InControl2DAxis(() => InputManager.ActiveDevice.LeftStick));
            m_axis2d.Add(
                Engine.Input.Devices.Generic.Axis2D.RightStick,
                new InControl2DAxis(() => InputManager.ActiveDevice.RightStick));
            m_axis2d.Add(
                Engine.Input.Devices.Generic.Axis2D.Dpad,
                new InControl2DAxis(() => InputManager.ActiveDevice.DPad));

            foreach (var pair in m_buttons)
            {
                this.AddMechanisms(pair.Value);
            }

            foreach (var pair in m_axis1d)
            {
                this.AddMechanisms(pair.Value);
            }

            foreach (var pair in m_axis2d)
            {
                this.AddMechanisms(pair.Value);
            }
        }

        /// <summary>
        /// Reads the name of the currently active InControl device, so the result can change
        /// between reads.
        /// </summary>
        public string Name
        {
            get { return InputManager.ActiveDevice.Name; }
        }

        public IInputButton Button(Buttons button)
        {
            return m_buttons[button];
        }

        public IInputAxis Axis1D(Axis1D axis)
        {
            return m_axis1d[axis];
        }

        public IInputAxis2D Axis2D(Axis2D axis)
        {
            return m_axis2d[axis];
        }

        /// <summary>
        /// Always true: the wrapper does not check whether InControl has a real device attached.
        /// </summary>
        public bool IsConnected
        {
            get { return true; }
        }

        /// <summary>
        /// Any stops at the first button for which query returns true; dictionary enumeration order
        /// is not guaranteed, so query should not depend on which buttons it sees first.
        /// </summary>
        public bool AnyButton(Predicate<IInputButton> query)
        {
            return m_buttons.Any(pair => query(pair.Value));
        }

        /// <summary>
        /// Adapts one InControl control to the engine Button mechanism through a lambda that is
        /// evaluated at each sample.
        /// </summary>
        private class InControlButton : Engine.Input.Devices.Mechanisms.Button
        {
            private Func<InputControl> m_control;

            public InControlButton(Func<InputControl> control)
            {
                m_control = control;
            }

            public override void Sample()
            {
                // base.Sample runs before IsPressed is overwritten from the control's State, so
                // the flag written here is the one left in CurrentState after this call.
                base.Sample();

                CurrentState.IsPressed = m_control().State;
            }
        }

        /// <summary>
        /// Float axis adapter: Value and GetState return whatever the most recent Sample copied
        /// from the control, or the default state before the first Sample.
        /// </summary>
        private class InControlRange : IInputAxis, IInputMechanism
        {
            private Func<InputControl> m_control;
            private AxisState m_currentState;

            public InControlRange(Func<InputControl> control)
            {
                m_control = control;
            }
            public float Value
            {
                get
                {
                    return m_currentState.Value;
                }
            }

            public void Sample()
            {
                // The lambda runs here, so a null ActiveDevice or null control throws at sample
                // time rather than at construction.
                m_currentState.Value = m_control().Value;
            }

            public AxisState GetState
            {
                get { return m_currentState; }
            }
        }

        /// <summary>
        /// Two-axis adapter for the sticks and the D-pad; X and Y read the components of the last
        /// sampled vector.
        /// </summary>
        private class InControl2DAxis : IInputAxis2D, IInputMechanism
        {
            private Func<TwoAxisInputControl> m_control;
            private Axis2DState m_currentState;

            public InControl2DAxis(Func<TwoAxisInputControl> control)
            {
                m_control = control;
            }

            public float X
            {
                get
                {
                    return this.Value.x;
                }
            }

            public float Y
            {
                get
                {
                    return this.Value.y;
                }
            }

            public Vector2 Value
            {
                get
                {
                    return m_currentState.Value;
                }
            }

            public Axis2DState GetState
            {
                get { return m_currentState; }
            }

            public void Sample()
            {
                // Copies InControl's combined Vector for the pair in one step, so X and Y always
                // come from the same sample.
                m_currentState.Value = m_control().Vector;
            }
        }
    }
}
