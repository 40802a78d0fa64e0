/*
 * Reads the mouse through UnityEngine.Input. The constructor registers three buttons and three
 * named axes as mechanisms of the device. Movement, Wheel and the buttons then report each
 * mechanism's last sampled state, while Position reads the cursor directly.
 */
namespace Engine.Input.Devices.Mouse
{
	using System;
	using System.Collections.Generic;
	using Engine.Input.Devices.Mechanisms;
	using UnityEngine;

	/// <summary>
	/// The mouse, read from UnityEngine.Input: movement from the "Mouse X"/"Mouse Y" axes, the
	/// wheel from "Mouse ScrollWheel", and the left, right and middle buttons.
	/// </summary>
	public class MouseInputDevice : InputDevice, IMouse
	{
		private Dictionary<Engine.Input.Mouse.Buttons, MouseButton> m_buttons = new Dictionary<Engine.Input.Mouse.Buttons, MouseButton>();
		private UnityInputAxis m_horizontal = new UnityInputAxis("Mouse X");
		private UnityInputAxis m_vertical = new UnityInputAxis("Mouse Y");
		private UnityInputAxis m_wheel = new UnityInputAxis("Mouse ScrollWheel");

		public MouseInputDevice()
		{
			// Unity's mouse button indices: 0 is left, 1 is right, 2 is middle.
			m_buttons.Add(Engine.Input.Mouse.Buttons.Left, new MouseButton(0));
			m_buttons.Add(Engine.Input.Mouse.Buttons.Right, new MouseButton(1));
			m_buttons.Add(Engine.Input.Mouse.Buttons.Middle, new MouseButton(2));

			foreach (var pair in m_buttons)
			{
				AddMechanisms(pair.Value);
			}
			AddMechanisms(m_horizontal, m_vertical, m_wheel);
		}

		public bool IsConnected
		{
			get { return true; }
		}

		public Vector2 Movement
		{
			// Reports the axis values from the last sample rather than reading them live, as
			// Position does.
			get { return new Vector2(m_horizontal.Value, m_vertical.Value); }
		}

		public Vector3 Position
		{
			get { return UnityEngine.Input.mousePosition; }
		}

		public IInputAxis Wheel
		{
			get { return m_wheel; }
		}

		public IInputButton Button(Engine.Input.Mouse.Buttons button)
		{
			// The constructor adds all three Buttons values, so this lookup finds a button for any
			// of them.
			return m_buttons[button];
		}

		public bool AnyButton(Predicate<Engine.Input.Devices.Mechanisms.Button> query)
		{
			// Stops at the first button the query accepts, and returns false when none does.
			foreach (var pair in m_buttons)
			{
				if (query(pair.Value))
				{
					return true;
				}
			}
			return false;
		}

		private class MouseButton : Engine.Input.Devices.Mechanisms.Button
		{
			private int m_index;

			public MouseButton(int index)
			{
				m_index = index;
			}

			public override void Sample()
			{
				base.Sample();
				CurrentState.IsPressed = UnityEngine.Input.GetMouseButton(m_index);
			}
		}
	}
}
