// Stand-in for InControl's InputControl and TwoAxisInputControl: a control's value this frame and the last, with pressed/released edges.
using UnityEngine;

namespace InControl
{
    public class InputControl
    {
        const float PressThreshold = 0.5f;
        float m_last;

        public InputControl(string handle, InputControlType target) { Handle = handle; Target = target; }

        public string Handle { get; private set; }
        public InputControlType Target { get; private set; }
        public float Value { get; private set; }
        public float LastValue { get { return m_last; } }
        public bool State { get { return IsPressed; } }
        public bool IsPressed { get { return Mathf.Abs(Value) >= PressThreshold; } }
        public bool WasPressed { get { return IsPressed && Mathf.Abs(m_last) < PressThreshold; } }
        public bool WasReleased { get { return !IsPressed && Mathf.Abs(m_last) >= PressThreshold; } }

        internal void Commit(float value) { m_last = Value; Value = value; }

        public static implicit operator bool(InputControl control) { return control.IsPressed; }
        public static implicit operator float(InputControl control) { return control.Value; }
    }

    public class TwoAxisInputControl
    {
        readonly InputControl m_x, m_y;

        internal TwoAxisInputControl(InputControl x, InputControl y) { m_x = x; m_y = y; }

        public float X { get { return m_x.Value; } }
        public float Y { get { return m_y.Value; } }
        public Vector2 Vector { get { return new Vector2(X, Y); } }

        public static implicit operator Vector2(TwoAxisInputControl control) { return control.Vector; }
    }
}
