namespace Engine.Input
{
	/// <summary>
	/// An action triggered by any of its bindings.
	/// </summary>
	public interface IInputAction
	{
		bool IsTriggered { get; }

		InputBindings Bindings { get; }
	}

	/// <summary>
	/// A signal of the input that is triggering or not.
	/// </summary>
	public interface IInputSignal
	{
		bool IsTriggering { get; }
	}
}
