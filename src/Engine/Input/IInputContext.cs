namespace Engine.Input
{
	using System;
	using Devices;
	using Devices.XBox360;

	/// <summary>
	/// A set of inputs that is valid only while its criteria hold (a menu, the game, the console).
	/// Hands out the devices of its provider while valid, dummy devices otherwise.
	/// </summary>
	public interface IInputContext
	{
		bool IsValid { get; }

		event Action Enabled;

		void Initialise();

		void Update();

		IInputAxis Axis(string axisName);

		IKeyboard Keyboard { get; }

		IXbox360Gamepad Xbox360Gamepad { get; }

		IMouse Mouse { get; }

		IInputProvider InputProvider { get; set; }
	}

	/// <summary>
	/// An input context whose gestures are named by TGesture.
	/// </summary>
	public interface IInputContext<TGesture> : IInputContext
	{
	}
}
