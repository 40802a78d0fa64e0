/*
 * Exposes the keyboard, plus the mouse buttons that share its key codes, as a device whose keys
 * are sampled through Unity's input API. A static constructor builds one key object per listed
 * KeyCode in a dictionary shared by every instance. Each instance registers those keys as its
 * mechanisms so InputDevice.Sample samples them, and then raises KeyPressed for keys that went
 * down on that sample. Key lookups and AllKeys read the same shared dictionary.
 */
using Engine.Input;
using UnityEngine;

using KeyCode = UnityEngine.KeyCode;
using System.Collections.Generic;

namespace Engine.Input.Devices.Keyboard {
  public class KeyboardInputDevice : InputDevice, IDevice, IKeyboard {
    /// <summary>
    /// Filled once by the static constructor and not changed afterwards in this code; codes not
    /// added there have no entry.
    /// </summary>
    static private Dictionary<KeyCode, IInputKey> s_allKeys = new Dictionary<KeyCode, IInputKey>();
    
    public event System.Action<KeyCode> KeyPressed;
    /// <summary>
    /// Reports true unconditionally.
    /// </summary>
    public bool IsConnected { get { return true; } }
    
    public class KeyboardInputKey : Engine.Input.Devices.Mechanisms.Button, IInputKey {
      public KeyboardInputKey(KeyCode code) : base() {
        Key = code;
      }
      
      public KeyCode Key { get; private set; }
      
      /// <summary>
      /// The base call stores the outgoing state in the history before the new reading replaces it,
      /// so JustPressed and JustReleased compare this sample with the previous one.
      /// </summary>
      public override void Sample() {
        base.Sample();
        CurrentState.IsPressed = UnityEngine.Input.GetKey(Key);
      }
    }
    
    public IInputKey Key(KeyCode keyCode) {
      // Throws KeyNotFoundException for a code the static constructor did not add.
      return s_allKeys[keyCode];
    }
    
    public KeyboardInputDevice() : base() {
      // Because the dictionary is static, every instance registers the same key objects.
      foreach(var each in AllKeys()) {
        m_allMechanisms.Add(each);
      }
    }
    
    public override void Sample() {
      // Keys are sampled first so that JustPressed below reflects this frame.
      base.Sample();
      
      // With no subscribers the per-key scan is skipped. Otherwise the event is raised once for
      // each newly pressed key, in the dictionary's enumeration order.
      if (KeyPressed != null) {
        foreach(var kv in s_allKeys) {
          if (kv.Value.JustPressed) {
            KeyPressed(kv.Key);
          }
        }
      }
    }
    
    public bool AnyKeyPressed {
      get {
        // Reads Unity's live input directly rather than the sampled key states.
        return UnityEngine.Input.anyKey;
      }
    }
    
    /// <summary>
    /// Each code may appear only once here, because Dictionary.Add throws on a duplicate key and an
    /// exception in a static constructor leaves the type unusable.
    /// </summary>
    static KeyboardInputDevice() {
      AddKey(KeyCode.A);
      AddKey(KeyCode.Alpha0);
      AddKey(KeyCode.Alpha1);
      AddKey(KeyCode.Alpha2);
      AddKey(KeyCode.Alpha3);
      AddKey(KeyCode.Alpha4);
      AddKey(KeyCode.Alpha5);
      AddKey(KeyCode.Alpha6);
      AddKey(KeyCode.Alpha7);
      AddKey(KeyCode.Alpha8);
      AddKey(KeyCode.Alpha9);
      AddKey(KeyCode.AltGr);
      AddKey(KeyCode.Ampersand);
      AddKey(KeyCode.Asterisk);
      AddKey(KeyCode.At);
      AddKey(KeyCode.B);
      AddKey(KeyCode.BackQuote);
      AddKey(KeyCode.Backslash);
      AddKey(KeyCode.Backspace);
      AddKey(KeyCode.Break);
      AddKey(KeyCode.C);
      AddKey(KeyCode.CapsLock);
      AddKey(KeyCode.Caret);
      AddKey(KeyCode.Clear);
      AddKey(KeyCode.Colon);
      AddKey(KeyCode.Comma);
      AddKey(KeyCode.D);
      AddKey(KeyCode.Delete);
      AddKey(KeyCode.Dollar);
      AddKey(KeyCode.DoubleQuote);
      AddKey(KeyCode.DownArrow);
      AddKey(KeyCode.E);
      AddKey(KeyCode.End);
      AddKey(KeyCode.Equals);
      AddKey(KeyCode.Escape);
      AddKey(KeyCode.Exclaim);
      AddKey(KeyCode.F);
      AddKey(KeyCode.F1);
      AddKey(KeyCode.F10);
      AddKey(KeyCode.F11);
      AddKey(KeyCode.F12);
      AddKey(KeyCode.F13);
      AddKey(KeyCode.F14);
      AddKey(KeyCode.F15);
      AddKey(KeyCode.F2);
      AddKey(KeyCode.F3);
      AddKey(KeyCode.F4);
      AddKey(KeyCode.F5);
      AddKey(KeyCode.F6);
      AddKey(KeyCode.F7);
      AddKey(KeyCode.F8);
      AddKey(KeyCode.F9);
      AddKey(KeyCode.G);
      AddKey(KeyCode.Greater);
      AddKey(KeyCode.H);
      AddKey(KeyCode.Hash);
      AddKey(KeyCode.Help);
      AddKey(KeyCode.Home);
      AddKey(KeyCode.I);
      AddKey(KeyCode.Insert);
      AddKey(KeyCode.J);
      AddKey(KeyCode.K);
      AddKey(KeyCode.Keypad0);
      AddKey(KeyCode.Keypad1);
      AddKey(KeyCode.Keypad2);
      AddKey(KeyCode.Keypad3);
      AddKey(KeyCode.Keypad4);
      AddKey(KeyCode.Keypad5);
      AddKey(KeyCode.Keypad6);
      AddKey(KeyCode.Keypad7);
      AddKey(KeyCode.Keypad8);
      AddKey(KeyCode.Keypad9);
      AddKey(KeyCode.KeypadDivide);
      AddKey(KeyCode.KeypadEnter);
      AddKey(KeyCode.KeypadEquals);
      AddKey(KeyCode.KeypadMinus);
      AddKey(KeyCode.KeypadMultiply);
      AddKey(KeyCode.KeypadPeriod);
      AddKey(KeyCode.KeypadPlus);
      AddKey(KeyCode.L);
      AddKey(KeyCode.LeftAlt);
      AddKey(KeyCode.LeftApple);
      AddKey(KeyCode.LeftArrow);
      AddKey(KeyCode.LeftBracket);
      AddKey(KeyCode.LeftControl);
      AddKey(KeyCode.LeftParen);
      AddKey(KeyCode.LeftShift);
      AddKey(KeyCode.LeftWindows);
      AddKey(KeyCode.Less);
      AddKey(KeyCode.M);
      AddKey(KeyCode.Minus);
      AddKey(KeyCode.Mouse0);
      AddKey(KeyCode.Mouse1);
      AddKey(KeyCode.Mouse2);
      AddKey(KeyCode.Mouse3);
      AddKey(KeyCode.Mouse4);
      AddKey(KeyCode.Mouse5);
      AddKey(KeyCode.Mouse6);
      AddKey(KeyCode.N);
      // KeyCode.None is registered like any other code, so Key(KeyCode.None) returns a key object
      // instead of throwing.
      AddKey(KeyCode.None);
      AddKey(KeyCode.Numlock);
      AddKey(KeyCode.O);
      AddKey(KeyCode.P);
      AddKey(KeyCode.PageDown);
      AddKey(KeyCode.PageUp);
      AddKey(KeyCode.Pause);
      AddKey(KeyCode.Period);
      AddKey(KeyCode.Plus);
      AddKey(KeyCode.Print);
      AddKey(KeyCode.Q);
      AddKey(KeyCode.Question);
      AddKey(KeyCode.Quote);
      AddKey(KeyCode.R);
      AddKey(KeyCode.Return);
      AddKey(KeyCode.RightAlt);
      AddKey(KeyCode.RightApple);
      AddKey(KeyCode.RightArrow);
      AddKey(KeyCode.RightBracket);
      AddKey(KeyCode.RightControl);
      AddKey(KeyCode.RightParen);
      AddKey(KeyCode.RightShift);
      AddKey(KeyCode.RightWindows);
      AddKey(KeyCode.S);
      AddKey(KeyCode.ScrollLock);
      AddKey(KeyCode.Semicolon);
      AddKey(KeyCode.Slash);
      AddKey(KeyCode.Space);
      AddKey(KeyCode.SysReq);
      AddKey(KeyCode.T);
      AddKey(KeyCode.Tab);
      AddKey(KeyCode.U);
      AddKey(KeyCode.Underscore);
      AddKey(KeyCode.UpArrow);
      AddKey(KeyCode.V);
      AddKey(KeyCode.W);
      AddKey(KeyCode.X);
      AddKey(KeyCode.Y);
      AddKey(KeyCode.Z);
    }
    
    static private void AddKey(KeyCode keycode) {
      KeyboardInputKey key = new KeyboardInputKey(keycode);
      s_allKeys.Add(keycode, key);
    }
    
    /// <summary>
    /// Passes through Unity's typed-character string for the current frame.
    /// </summary>
    public string inputString { get { return UnityEngine.Input.inputString; } }
    public IEnumerable<IInputKey> AllKeys() {
      // Returns the dictionary's live value collection, not a copy.
      return s_allKeys.Values;
    }
  }
}
