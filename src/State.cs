/*
 * Base state for the state machine: the machine calls Init, Enter, Execute and Exit, and
 * subclasses override the matching On hooks. Signals are routed by their runtime type to handlers
 * registered with AddSignalHandler.
 */
using Engine.Messaging;
using Engine.Systems.FSM;

using System;
using System.Collections.Generic;
using UnityEngine;

public class State<T> : IState<T>
{ 
	private bool _isRunning;
	private object SignalListenDeletionHandler;
	private Dictionary<Type, Action<ISignal>> m_signalHandlers = new Dictionary<Type, Action<ISignal>>();

	public bool IsRunning
	{
		get;
		private set;
	}

	public void Init()
	{
		this.OnInit();
	}

	public void Enter()
	{
		// IsRunning is already true inside OnEnter and already false inside OnExit.
		this.IsRunning = true;
		this.OnEnter();
	}

	public void Execute()
	{
		this.OnExecute();
	}

	public void Exit()
	{
		this.IsRunning = false;
		this.OnExit();
	}

	protected virtual void OnInit()
	{
	}

	protected virtual void OnEnter()
	{
	}

	protected virtual void OnExecute()
	{
	}

	protected virtual void OnExit()
	{
	}

	public IStateMachine<T> StateMachine
	{
		get;
		set;
	}

	/// <summary>
	/// Does nothing until a state machine has attached itself through StateMachine.
	/// </summary>
	public void GotoState(T state, bool force = false)
	{
		if (this.StateMachine != null)
		{
			this.StateMachine.Goto(state, force);
		}
	}

	/// <summary>
	/// Returns false when no state machine is attached.
	/// </summary>
	public bool AttemptTransition(string transitionName)
	{
		bool result;
		if (this.StateMachine != null)
		{
			result = this.StateMachine.AttemptTransition(transitionName);
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Handlers for the same signal type are chained into one delegate and run in the order added.
	/// </summary>
	protected void AddSignalHandler<TSignal>( Action<ISignal> handler ) where TSignal : ISignal
	{
		if ( m_signalHandlers.ContainsKey( typeof(TSignal) ) )
		{
			m_signalHandlers[typeof(TSignal)] += handler;
		}
		else
		{
			m_signalHandlers.Add( typeof(TSignal), handler );
		}
	}

	public virtual void OnSignal( ISignal signal )
	{
		Action<ISignal> handler;
		// Lookup uses the exact runtime type, so handlers for a base signal type are not called
		// for derived signals.
		if ( m_signalHandlers.TryGetValue( signal.GetType(), out handler ) )
		{
			if ( handler != null )
			{
				// Each handler is invoked on its own, so an exception in one is logged and the
				// rest still run.
				var invocationList = handler.GetInvocationList();
				foreach( var invocation in invocationList )
				{
					try
					{
						invocation.DynamicInvoke( signal );
					}
					catch( Exception ex )
					{
						Debug.LogException( ex );
					}
				}
			}
		}
	}
}
