/*
 * Builds a Windows Xbox 360 pad for one padIndex from numbered gamepad buttons and from Unity
 * input axes whose names embed the pad index. D-pad directions and triggers are also exposed as
 * buttons derived from their axes, and these share the same axis objects stored in m_axis. After
 * setup, every collected button and axis is registered with AddMechanisms.
 */
namespace Engine.Input.Devices.XBox360
{
    using Engine.Input.Devices.Mechanisms;
    using System;

    public class XBox360Xbox360GamepadDeviceWin : XBox360Xbox360GamepadDevice
	{
		public XBox360Xbox360GamepadDeviceWin (int padIndex) : base(padIndex)
		{
			// An exception during building stops all later entries but is swallowed; entries added
			// before it remain and are still registered below, so the pad can end up only partly
			// mapped.
			try
			{
				// The second argument is the gamepad button number, running from A at 0 to
				// RightStick at 9.
				m_buttons.Add (Engine.Input.Devices.XBox360.Button.A, new GamepadButton (padIndex, 0));
				m_buttons.Add (Engine.Input.Devices.XBox360.Button.B, new GamepadButton (padIndex, 1));
				m_buttons.Add (Engine.Input.Devices.XBox360.Button.X, new GamepadButton (padIndex, 2));
				m_buttons.Add (Engine.Input.Devices.XBox360.Button.Y, new GamepadButton (padIndex, 3));
				m_buttons.Add (Engine.Input.Devices.XBox360.Button.LeftBumper, new GamepadButton (padIndex, 4));
				m_buttons.Add (Engine.Input.Devices.XBox360.Button.RightBumper, new GamepadButton (padIndex, 5));
				m_buttons.Add (Engine.Input.Devices.XBox360.Button.Back, new GamepadButton (padIndex, 6));
				m_buttons.Add (Engine.Input.Devices.XBox360.Button.Start, new GamepadButton (padIndex, 7));
				m_buttons.Add (Engine.Input.Devices.XBox360.Button.LeftStick, new GamepadButton (padIndex, 8));
				m_buttons.Add (Engine.Input.Devices.XBox360.Button.RightStick, new GamepadButton (padIndex, 9));

				// Axis names are built per pad; for example, padIndex 2 gives XBox360Win2_DPadH.
				var dpadH = new UnityInputAxis ($"XBox360Win{padIndex}_DPadH");
				var dpadV = new UnityInputAxis ($"XBox360Win{padIndex}_DPadV");

				// Up and Down both read dpadV, and Right and Left both read dpadH, each against a
				// target of opposite sign, so one axis drives two buttons.
				var dpadUp = new AxisButton (dpadV, x => x.Value.AlmostEquals (1, 0.01f));
				var dpadDown = new AxisButton (dpadV, x => x.Value.AlmostEquals (-1, 0.01f));
				var dpadRight = new AxisButton (dpadH, x => x.Value.AlmostEquals (1, 0.01f));
				var dpadLeft = new AxisButton (dpadH, x => x.Value.AlmostEquals (-1, 0.01f));

				m_buttons.Add (Engine.Input.Devices.XBox360.Button.DPadUp, dpadUp);
				m_buttons.Add (Engine.Input.Devices.XBox360.Button.DPadDown, dpadDown);
				m_buttons.Add (Engine.Input.Devices.XBox360.Button.DPadLeft, dpadLeft);
				m_buttons.Add (Engine.Input.Devices.XBox360.Button.DPadRight, dpadRight);

				m_axis.Add (Engine.Input.Devices.XBox360.Axis.DPadH, dpadH);
				m_axis.Add (Engine.Input.Devices.XBox360.Axis.DPadV, dpadV);
				m_axis.Add (Engine.Input.Devices.XBox360.Axis.LeftStickH, new UnityInputAxis ($"XBox360Win{padIndex}_LeftAnalogH"));
				m_axis.Add (Engine.Input.Devices.XBox360.Axis.LeftStickV, new UnityInputAxis ($"XBox360Win{padIndex}_LeftAnalogV"));
				m_axis.Add (Engine.Input.Devices.XBox360.Axis.RightStickH, new UnityInputAxis ($"XBox360Win{padIndex}_RightAnalogH"));
				m_axis.Add (Engine.Input.Devices.XBox360.Axis.RightStickV, new UnityInputAxis ($"XBox360Win{padIndex}_RightAnalogV"));

				var leftTrigger = new UnityInputAxis ($"XBox360Win{padIndex}_LeftTrigger");
				var rightTrigger = new UnityInputAxis ($"XBox360Win{padIndex}_RightTrigger");

				m_axis.Add (Engine.Input.Devices.XBox360.Axis.LeftTrigger, leftTrigger);
				m_axis.Add (Engine.Input.Devices.XBox360.Axis.RightTrigger, rightTrigger);

				// A trigger reads as pressed only above half travel: 0.5 itself is released and
				// 0.51 is pressed, while the analog value stays available through m_axis.
				m_buttons.Add (Engine.Input.Devices.XBox360.Button.LeftTrigger, new AxisButton (leftTrigger, axis => axis.Value > 0.5f));
				m_buttons.Add (Engine.Input.Devices.XBox360.Button.RightTrigger, new AxisButton (rightTrigger, axis => axis.Value > 0.5f));
			}
			catch (Exception)
			{
			}

			foreach (var pair in m_buttons)
			{
				this.AddMechanisms (pair.Value);
			}

			foreach (var pair in m_axis)
			{
				this.AddMechanisms (pair.Value);
			}
		}
	}
}
