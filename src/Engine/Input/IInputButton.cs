namespace Engine.Input
{
	/// <summary>
	/// A button: pressed now, and the edges between this sample and the one before.
	/// </summary>
	public interface IInputButton : IInputMechanism
	{
		bool JustPressed { get; }
		bool JustReleased { get; }
		bool IsPressed { get; }
		bool IsHeld { get; }
	}

	/// <summary>
	/// A key of a keyboard.
	/// </summary>
	public interface IInputKey : IInputButton
	{
	}
}
