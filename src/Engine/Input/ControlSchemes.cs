namespace Engine.Input
{
	/// <summary>
	/// The kind of devices an input provider serves.
	/// </summary>
	public enum ControlSchemes
	{
		KeyboardAndMouse,
		Gamepad,
		Touch,
	}
}
