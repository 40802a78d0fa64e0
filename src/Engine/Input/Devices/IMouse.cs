namespace Engine.Input.Devices
{
	using System;
	using UnityEngine;

	/// <summary>
	/// A mouse: its movement this frame, its position on screen, its wheel and its buttons.
	/// </summary>
	public interface IMouse : IDevice
	{
		Vector2 Movement { get; }

		Vector3 Position { get; }

		IInputAxis Wheel { get; }

		bool AnyButton(Predicate<Engine.Input.Devices.Mechanisms.Button> query);
	}

	public static class MouseExtensions
	{
		private static readonly EmptyInputButton s_noButton = new EmptyInputButton();

		/// <summary>
		/// A button of the mouse; a mouse without buttons of its own (a dummy) answers with a button
		/// that is never pressed.
		/// </summary>
		public static IInputButton Button(this IMouse mouse, Engine.Input.Mouse.Buttons button)
		{
			var device = mouse as Engine.Input.Devices.Mouse.MouseInputDevice;
			return device != null ? device.Button(button) : s_noButton;
		}
	}
}
