// Stand-in for InControl's InputDevice: the named controls of a gamepad, each taking its fed value once a frame.
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    public class InputDevice
    {
        readonly Dictionary<InputControlType, InputControl> m_controls = new Dictionary<InputControlType, InputControl>();

        public InputDevice(string name)
        {
            Name = name;
            LeftStick = new TwoAxisInputControl(LeftStickX, LeftStickY);
            RightStick = new TwoAxisInputControl(RightStickX, RightStickY);
            DPad = new TwoAxisInputControl(DPadX, DPadY);
            AnyButton = new InputControl("AnyButton", InputControlType.None);
        }

        public string Name { get; protected set; }

        public InputControl GetControl(InputControlType controlType)
        {
            InputControl control;
            if (!m_controls.TryGetValue(controlType, out control))
                m_controls[controlType] = control = new InputControl(controlType.ToString(), controlType);
            return control;
        }

        public InputControl Action1 { get { return GetControl(InputControlType.Action1); } }
        public InputControl Action2 { get { return GetControl(InputControlType.Action2); } }
        public InputControl Action3 { get { return GetControl(InputControlType.Action3); } }
        public InputControl Action4 { get { return GetControl(InputControlType.Action4); } }
        public InputControl LeftBumper { get { return GetControl(InputControlType.LeftBumper); } }
        public InputControl RightBumper { get { return GetControl(InputControlType.RightBumper); } }
        public InputControl LeftTrigger { get { return GetControl(InputControlType.LeftTrigger); } }
        public InputControl RightTrigger { get { return GetControl(InputControlType.RightTrigger); } }
        public InputControl LeftStickButton { get { return GetControl(InputControlType.LeftStickButton); } }
        public InputControl RightStickButton { get { return GetControl(InputControlType.RightStickButton); } }
        public InputControl DPadUp { get { return GetControl(InputControlType.DPadUp); } }
        public InputControl DPadDown { get { return GetControl(InputControlType.DPadDown); } }
        public InputControl DPadLeft { get { return GetControl(InputControlType.DPadLeft); } }
        public InputControl DPadRight { get { return GetControl(InputControlType.DPadRight); } }
        public InputControl LeftStickX { get { return GetControl(InputControlType.LeftStickX); } }
        public InputControl LeftStickY { get { return GetControl(InputControlType.LeftStickY); } }
        public InputControl RightStickX { get { return GetControl(InputControlType.RightStickX); } }
        public InputControl RightStickY { get { return GetControl(InputControlType.RightStickY); } }
        InputControl DPadX { get { return GetControl(InputControlType.DPadX); } }
        InputControl DPadY { get { return GetControl(InputControlType.DPadY); } }

        public TwoAxisInputControl LeftStick { get; private set; }
        public TwoAxisInputControl RightStick { get; private set; }
        public TwoAxisInputControl DPad { get; private set; }

        /// <summary>The left stick, or the d-pad when the stick is at rest.</summary>
        public TwoAxisInputControl Direction { get { return DPad.Vector.sqrMagnitude > LeftStick.Vector.sqrMagnitude ? DPad : LeftStick; } }

        /// <summary>On while any button of the device is held.</summary>
        public InputControl AnyButton { get; private set; }

        public bool MenuWasPressed
        {
            get
            {
                return GetControl(InputControlType.Start).WasPressed || GetControl(InputControlType.Select).WasPressed
                    || GetControl(InputControlType.Back).WasPressed || GetControl(InputControlType.Menu).WasPressed;
            }
        }

        public float LowFrequencyMotor { get; private set; }
        public float HighFrequencyMotor { get; private set; }

        public void Vibrate(float intensity) { Vibrate(intensity, intensity); }
        public void Vibrate(float leftMotor, float rightMotor) { LowFrequencyMotor = leftMotor; HighFrequencyMotor = rightMotor; }

        internal void Commit(Dictionary<InputControlType, float> fed)
        {
            foreach (var type in fed.Keys) GetControl(type);
            bool any = false;
            foreach (var pair in m_controls)
            {
                float v;
                fed.TryGetValue(pair.Key, out v);
                pair.Value.Commit(v);
                if (pair.Value.IsPressed && IsButton(pair.Key)) any = true;
            }
            // The d-pad as an axis pair, from its four buttons.
            DPadX.Commit(DPadRight.Value - DPadLeft.Value + (fed.ContainsKey(InputControlType.DPadX) ? fed[InputControlType.DPadX] : 0f));
            DPadY.Commit(DPadUp.Value - DPadDown.Value + (fed.ContainsKey(InputControlType.DPadY) ? fed[InputControlType.DPadY] : 0f));
            AnyButton.Commit(any ? 1f : 0f);
        }

        static bool IsButton(InputControlType t)
        {
            switch (t)
            {
                case InputControlType.LeftStickX: case InputControlType.LeftStickY:
                case InputControlType.RightStickX: case InputControlType.RightStickY:
                case InputControlType.DPadX: case InputControlType.DPadY: case InputControlType.ScrollWheel:
                    return false;
            }
            return !(t >= InputControlType.Analog0 && t <= InputControlType.Analog19);
        }
    }
}
