/*
 * Reads one joystick button through Unity by building a KeyCode name from the device and button
 * indices.
 */
using System;
using UnityEngine;

namespace Engine.Input.Devices.Mechanisms {
	public class GamepadButton : Button {
		private readonly string m_buttonIdentifier = string.Empty;

		public GamepadButton(int deviceIndex, int buttonIndex) : base() {
			m_buttonIdentifier = string.Format("Joystick{0}Button{1}", deviceIndex, buttonIndex);
		}

    public override void Sample() {
	  base.Sample();
	  // The name is parsed on every sample, and Enum.Parse throws if no KeyCode has that name.
	  KeyCode code = (KeyCode)Enum.Parse(typeof(KeyCode), m_buttonIdentifier);
	  CurrentState.IsPressed = UnityEngine.Input.GetKey(code);
    }
	}
}
