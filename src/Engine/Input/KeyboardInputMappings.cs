/*
 * Maps actions of type T, and string aliases, to key codes and resolves them to keys of a given
 * keyboard.
 */
using System;
using System.Collections.Generic;
using Engine.Input;
using Engine.Input.Devices;
using UnityEngine;

using KeyCode = UnityEngine.KeyCode;

namespace Engine.Input {
  public class KeyboardInputMappings<T> : InputMappings<IKeyboard> {
    public List<Type> SupportTypes = new List<Type>();
    public InputMapping<T, KeyCode> Keys = new InputMapping<T, KeyCode>();

    public KeyboardInputMappings() {
      SupportTypes.Add(typeof(IKeyboard));
    }
    public KeyboardInputMappings(IKeyboard device) : base(device) {
      SupportTypes.Add(typeof(IKeyboard));
    }

    public IInputKey ResolveKey(IKeyboard device, T action) {
      return device.Key(Keys[action]);
    }

    /// <summary>
    /// Returns null for a null device or an unknown alias instead of a key.
    /// </summary>
    public IInputKey ResolveKey(IKeyboard device, string alias) {
      KeyCode key;
      if (device != null && Keys.Get(alias, out key)) {
        return device.Key(key);
      }

      return null;
    }
  }
}
