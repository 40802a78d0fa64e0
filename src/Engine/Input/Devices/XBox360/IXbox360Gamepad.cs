namespace Engine.Input.Devices.XBox360
{
	/// <summary>
	/// An Xbox 360 pad read through Unity's joystick buttons and named axes.
	/// </summary>
	public interface IXbox360Gamepad : IDevice
	{
		IInputButton Button(Button button);

		IInputAxis Axis(Axis axis);
	}

	public enum Button
	{
		A,
		B,
		X,
		Y,
		LeftBumper,
		RightBumper,
		Back,
		Start,
		LeftStick,
		RightStick,
		DPadUp,
		DPadDown,
		DPadLeft,
		DPadRight,
		LeftTrigger,
		RightTrigger,
	}

	public enum Axis
	{
		LeftStickH,
		LeftStickV,
		RightStickH,
		RightStickV,
		LeftTrigger,
		RightTrigger,
		DPadH,
		DPadV,
	}
}
