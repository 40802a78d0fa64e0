// Stand-in engine internals: what the host feeds to Input for the next frame (keys, typed text, mouse, touches, motion).
using System;
using System.Collections.Generic;

namespace UnityEngine.Internal
{
    public static class InputFeed
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_unseen = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_releaseAfter = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_previous = new HashSet<KeyCode>();
        static string s_typed = "";
        static Vector3 s_lastMouse;

        /// <summary>Holds a key down from the next frame on (mouse buttons are KeyCode.Mouse0...). Return adds "\n"
        /// and Backspace "\b" to Input.inputString, as Unity does.</summary>
        public static void Press(KeyCode key)
        {
            if (s_held.Add(key)) s_unseen.Add(key);
            s_releaseAfter.Remove(key);
            if (key == KeyCode.Return || key == KeyCode.KeypadEnter) s_typed += "\n";
            else if (key == KeyCode.Backspace) s_typed += "\b";
        }
        /// <summary>Lets a key go; a key pressed since the last frame is still seen down for one frame.</summary>
        public static void Release(KeyCode key)
        {
            if (s_unseen.Contains(key)) s_releaseAfter.Add(key);
            else s_held.Remove(key);
        }
        /// <summary>Press and release: down for one frame, up the frame after.</summary>
        public static void Tap(KeyCode key) { Press(key); Release(key); }
        /// <summary>Text for Input.inputString of the next frame.</summary>
        public static void Type(string text) { s_typed += text; }

        public static Vector3 MousePosition { get; set; }
        public static void MouseButton(int button, bool down) { if (down) Press(KeyCode.Mouse0 + button); else Release(KeyCode.Mouse0 + button); }
        /// <summary>The touches seen from the next frame on, until set again.</summary>
        public static void SetTouches(params Touch[] touches) { Input.s_touches = touches == null ? new Touch[0] : (Touch[])touches.Clone(); }
        public static Vector3 Acceleration { get { return Input.s_acceleration; } set { Input.s_acceleration = value; } }

        internal static void Snapshot()
        {
            var now = new HashSet<KeyCode>(s_held);
            Input.s_held = now;
            Input.s_down = new HashSet<KeyCode>(now); Input.s_down.ExceptWith(s_previous);
            Input.s_up = new HashSet<KeyCode>(s_previous); Input.s_up.ExceptWith(now);
            s_previous = now;
            s_unseen.Clear();
            foreach (var k in s_releaseAfter) s_held.Remove(k);
            s_releaseAfter.Clear();
            Input.s_inputString = s_typed; s_typed = "";
            Input.s_mouseDelta = MousePosition - s_lastMouse; s_lastMouse = MousePosition;
            Input.s_mousePosition = MousePosition;
        }

        internal static void Reset()
        {
            s_held.Clear(); s_unseen.Clear(); s_releaseAfter.Clear(); s_previous = new HashSet<KeyCode>();
            s_typed = ""; s_lastMouse = Vector3.zero; MousePosition = Vector3.zero;
        }
    }

    static class KeyNames
    {
        static readonly Dictionary<string, KeyCode> s_special = new Dictionary<string, KeyCode>(StringComparer.OrdinalIgnoreCase)
        {
            { "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow }, { "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow },
            { "enter", KeyCode.KeypadEnter }, { "left ctrl", KeyCode.LeftControl }, { "right ctrl", KeyCode.RightControl },
            { "left cmd", KeyCode.LeftCommand }, { "right cmd", KeyCode.RightCommand }, { "numlock", KeyCode.Numlock },
            { "`", KeyCode.BackQuote }, { "-", KeyCode.Minus }, { "=", KeyCode.Equals }, { "[", KeyCode.LeftBracket },
            { "]", KeyCode.RightBracket }, { "\\", KeyCode.Backslash }, { ";", KeyCode.Semicolon }, { "'", KeyCode.Quote },
            { ",", KeyCode.Comma }, { ".", KeyCode.Period }, { "/", KeyCode.Slash }, { "[+]", KeyCode.KeypadPlus },
            { "[-]", KeyCode.KeypadMinus }, { "[*]", KeyCode.KeypadMultiply }, { "[/]", KeyCode.KeypadDivide }, { "[.]", KeyCode.KeypadPeriod },
        };

        // Unity's key names ("a", "1", "[1]", "left shift", "page up", "mouse 0", "f1", ...).
        internal static KeyCode Parse(string name)
        {
            KeyCode k;
            if (s_special.TryGetValue(name, out k)) return k;
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            if (name.Length == 3 && name[0] == '[' && char.IsDigit(name[1]) && name[2] == ']') return KeyCode.Keypad0 + (name[1] - '0');
            var compact = name.Replace(" ", "");
            if (compact.Length > 0 && !char.IsDigit(compact[0]) && Enum.TryParse(compact, true, out k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }
}
