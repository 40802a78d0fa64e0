using Engine.Messaging;

namespace Engine.Systems.FSM
{
	/// <summary>
	/// A state of a StateMachine keyed by TKey: Init once when the machine runs, Enter and Exit
	/// when the machine moves to and from it, Execute every update while it is current.
	/// </summary>
	public interface IState<TKey>
	{
		IStateMachine<TKey> StateMachine { get; set; }

		void Init();
		void Enter();
		void Execute();
		void Exit();

		void OnSignal( ISignal signal );
	}
}
