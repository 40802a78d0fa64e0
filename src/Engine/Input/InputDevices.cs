namespace Engine.Input
{
	using System.Collections.Generic;
	using Devices;

	/// <summary>
	/// The machine's input devices, one of each kind: the keyboard, the mouse and the generic gamepad
	/// (the active InControl device). The keyboard's keys are shared by every keyboard device, so
	/// there is exactly one. The InputService samples them all once a frame.
	/// </summary>
	public static class InputDevices
	{
		public static readonly IKeyboard Keyboard = new Engine.Input.Devices.Keyboard.KeyboardInputDevice();

		public static readonly IMouse Mouse = new Engine.Input.Devices.Mouse.MouseInputDevice();

		public static readonly Engine.Input.Devices.Generic.IGenericConsoleGamepad GenericGamepad =
			new Engine.Input.Devices.Generic.GenericGamepad();

		private static readonly IDevice[] s_all = { Keyboard, Mouse, GenericGamepad };

		public static IEnumerable<IDevice> All
		{
			get { return s_all; }
		}
	}
}
