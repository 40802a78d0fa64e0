using Engine.Messaging;

namespace Engine.Systems.FSM
{
	/// <summary>
	/// A signal that the states of a state machine handle (GameState.AddSignalHandler).
	/// </summary>
	public interface IStateSignal : ISignal
	{
	}
}
