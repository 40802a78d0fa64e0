namespace Engine.Messaging
{
	/// <summary>
	/// A message sent through SignalHandling (LTGame.Broadcast) or to a state machine. It carries
	/// only what its class declares; listeners are found by its type.
	/// </summary>
	public interface ISignal
	{
	}
}
