/*
 * An obsolete device whose buttons are created and looked up by string name.
 */
using System.Collections.Generic;
using UnityEngine;
using Engine.Input.Devices.Mechanisms;

namespace Engine.Input.Devices {

  [System.ObsoleteAttribute]
  public class VirtualDevice : InputDevice {
    protected readonly InputButtonCollection<string> m_buttons = new InputButtonCollection<string>();
	public VirtualDevice() : base() {}

    public IEnumerator<string> ButtonNames {
      get { return m_buttons.Keys; }
    }
    
    public Engine.Input.Devices.Mechanisms.Button Button(string button) {
      // Returns null for an undefined name, and also for an entry that is not a Button.
      return m_buttons.Contains(button) ? m_buttons[button] as Engine.Input.Devices.Mechanisms.Button : null;
    }

	public IInputButton DefineButton(string button) {
      Engine.Input.Devices.Mechanisms.Button buttonAccessor = new Engine.Input.Devices.Mechanisms.Button();
      // Registering the button as a mechanism is what makes the device's Sample update it.
      AddMechanisms(buttonAccessor);
      m_buttons[button] = buttonAccessor;
      return buttonAccessor;
    }
    
	public void RemoveButton(string button) {
	  // Only the name entry is removed; the button stays in the device's sampled mechanism list.
	  m_buttons.Undefine(button);
	}
  }
}
