namespace Engine.Input
{
	/// <summary>
	/// One control of a device (a button, a key, an axis) that takes its state when sampled.
	/// </summary>
	public interface IInputMechanism
	{
		void Sample();
	}

	public interface IInputMechanism<TState> : IInputMechanism
	{
		void GetState(out TState state);
	}
}
