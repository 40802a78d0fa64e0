namespace Engine.Input
{
	/// <summary>
	/// A question asked of a button, e.g. whether it was just pressed.
	/// </summary>
	public delegate bool QueryInputButton(IInputButton button);

	/// <summary>
	/// An operation on the input that is performing or not.
	/// </summary>
	public abstract class InputOperation
	{
		public abstract bool IsPerforming { get; }
	}
}
