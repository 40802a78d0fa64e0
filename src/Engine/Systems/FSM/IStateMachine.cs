namespace Engine.Systems.FSM
{
	/// <summary>
	/// What a state sees of the machine that holds it.
	/// </summary>
	public interface IStateMachine<TKey>
	{
		void Goto( TKey state, bool force = false );

		bool AttemptTransition( string name );
	}
}
