namespace Engine.Input.Devices.Generic
{
	using System;

	/// <summary>
	/// A console-style gamepad: four action buttons, two sticks, bumpers, triggers and a d-pad.
	/// </summary>
	public interface IGenericConsoleGamepad : IDevice
	{
		IInputButton Button(Buttons button);

		IInputAxis Axis1D(Axis1D axis);

		IInputAxis2D Axis2D(Axis2D axis);

		bool AnyButton(Predicate<IInputButton> query);
	}

	/// <summary>
	/// Marks a device as a gamepad.
	/// </summary>
	public interface IGamepad
	{
	}

	public enum Buttons
	{
		Action1,
		Action2,
		Action3,
		Action4,
		LeftStick,
		RightStick,
		LeftBumper,
		RightBumper,
		LeftTrigger,
		RightTrigger,
		DPadUp,
		DPadDown,
		DPadLeft,
		DPadRight,
	}

	public enum Axis1D
	{
		LeftStickH,
		LeftStickV,
		RightStickH,
		RightStickV,
	}

	public enum Axis2D
	{
		LeftStick,
		RightStick,
		Dpad,
	}
}
