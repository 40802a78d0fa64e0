using Engine.Messaging;

namespace ZenriVik
{
	/// <summary>
	/// Base of the game's events that are broadcast as signals through LTGame.Broadcast.
	/// </summary>
	public abstract class LTEvent : ISignal
	{
	}
}
