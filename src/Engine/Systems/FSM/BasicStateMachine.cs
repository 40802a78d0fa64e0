/*
 * Fixes StateMachine's state type to State<TKey> and adds nothing else.
 */
namespace Engine.Systems.FSM
{
	public class BasicStateMachine<TKey> : StateMachine< TKey, State<TKey> > where TKey : struct
	{
	}

}
