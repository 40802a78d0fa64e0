// Stand-in for UnityEngine.Input: one snapshot a frame of what the host fed through UnityEngine.Internal.InputFeed.
using System;
using System.Collections.Generic;
using UnityEngine.Internal;

namespace UnityEngine
{
    public sealed class Input
    {
        internal static HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
        internal static string s_inputString = "";
        internal static Vector3 s_mousePosition, s_mouseDelta;
        internal static Touch[] s_touches = new Touch[0];
        internal static Vector3 s_acceleration = new Vector3(0f, 0f, -1f);
        static readonly Gyroscope s_gyro = new Gyroscope();

        public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
        public static bool GetKey(string name) { return GetKey(KeyNames.Parse(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyNames.Parse(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(KeyNames.Parse(name)); }
        public static bool anyKey { get { return s_held.Count > 0; } }
        public static bool anyKeyDown { get { return s_down.Count > 0; } }
        public static string inputString { get { return s_inputString; } }

        public static Vector3 mousePosition { get { return s_mousePosition; } }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Mouse X": return s_mouseDelta.x * 0.1f;
                case "Mouse Y": return s_mouseDelta.y * 0.1f;
                case "Horizontal": return Pair(KeyCode.RightArrow, KeyCode.D) - Pair(KeyCode.LeftArrow, KeyCode.A);
                case "Vertical": return Pair(KeyCode.UpArrow, KeyCode.W) - Pair(KeyCode.DownArrow, KeyCode.S);
                // An axis name not handled here gives 0 in this stub; Unity throws an
                // ArgumentException for an axis that is not set up.
                default: return 0f;
            }
        }
        /// <summary>
        /// Returns the raw value, without the smoothing Unity's GetAxis applies.
        /// </summary>
        public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }
        static float Pair(KeyCode a, KeyCode b) { return GetKey(a) || GetKey(b) ? 1f : 0f; }
        /// <summary>
        /// All three button queries give false for any name in this stub; Unity answers from the
        /// virtual buttons set up in its Input Manager.
        /// </summary>
        public static bool GetButton(string buttonName) { return false; }
        public static bool GetButtonDown(string buttonName) { return false; }
        public static bool GetButtonUp(string buttonName) { return false; }

        public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
        public static int touchCount { get { return s_touches.Length; } }
        public static Touch GetTouch(int index) { return s_touches[index]; }

        public static Vector3 acceleration { get { return s_acceleration; } }
        public static Gyroscope gyro { get { return s_gyro; } }

        internal static void Reset()
        {
            s_held.Clear(); s_down.Clear(); s_up.Clear(); s_inputString = "";
            s_mousePosition = s_mouseDelta = Vector3.zero; s_touches = new Touch[0];
            s_acceleration = new Vector3(0f, 0f, -1f);
        }
    }

    public sealed class Gyroscope
    {
        public bool enabled { get; set; }
        public Vector3 gravity { get { return Input.s_acceleration; } }
        /// <summary>
        /// Always zero in this stub, unlike Unity, which reports the device's own motion.
        /// </summary>
        public Vector3 userAcceleration { get { return Vector3.zero; } }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public TouchType type { get; set; }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public enum TouchType { Direct = 0, Indirect = 1, Stylus = 2 }
}
