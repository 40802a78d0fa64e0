// Stand-in for InControl's InputManager: one active device, with no gamepad attached; its controls hold what the host feeds, taken once a frame.
using System.Collections.Generic;
using UnityEngine.Internal;

namespace InControl
{
    public static class InputManager
    {
        static readonly Dictionary<InputControlType, float> s_fed = new Dictionary<InputControlType, float>();
        static readonly InputDevice s_device = new InputDevice("None");

        static InputManager() { EngineLoop.FrameStarted += Update; }

        /// <summary>The device the player used last; never null (with no gamepad, a device with nothing held).</summary>
        public static InputDevice ActiveDevice { get { return s_device; } }

        /// <summary>Host/test API: holds a control of the active device at that value (0 releases it) from the next frame on.</summary>
        public static void Feed(InputControlType control, float value)
        {
            if (value == 0f) s_fed.Remove(control); else s_fed[control] = value;
        }

        /// <summary>Host/test API: releases every fed control.</summary>
        public static void ReleaseAll() { s_fed.Clear(); }

        static void Update() { s_device.Commit(s_fed); }
    }
}
