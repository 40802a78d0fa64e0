/*
 * Keyboard contract: look up a key by code, enumerate all keys, read typed text and subscribe to
 * key presses.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Engine.Input.Devices {

  public interface IKeyboard : IDevice {
    event System.Action<KeyCode> KeyPressed;
    
    string inputString { get; }
    IInputKey Key(KeyCode code);
    IEnumerable<IInputKey> AllKeys();
  }
}
