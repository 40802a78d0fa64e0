/*
 * Finite state machine that maps keys to state objects and named transitions to target keys.
 * AddState registers states and Run initialises them once. Goto or AttemptTransition enters a
 * state, and Update and SendSignal forward to the current one. A state change calls Exit on the
 * old state, if any, before Enter on the new one.
 */
using Engine.Messaging;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Engine.Systems.FSM
{
	public class StateMachine< TKey, TState> : IStateMachine<TKey> where TKey : struct where TState : class, IState<TKey>
	{
		public bool Debug = false;

		#region Fields -----------------------------------------------

		protected Dictionary<TKey, TState> m_statesByKey = new Dictionary<TKey, TState>();
		/// <summary>
		/// For each source state, maps lowercased transition names to target keys.
		/// </summary>
		private Dictionary<TKey, Dictionary<string, TKey>> m_transitionTable = new Dictionary<TKey, Dictionary<string, TKey>>();

		protected bool m_isRunning;
		protected TKey m_currentStateKey;
		protected TState m_currentState;

		/// <summary>
		/// Stays false until the first state is set, which lets the first Goto pass even for the
		/// default key.
		/// </summary>
		protected bool m_stateAssigned;

		#endregion // Fields -------------------------------------------

		public TState CurrentStateObject
		{
			get { return m_currentState; }
		}

		public TKey CurrentState
		{
			get { return m_currentStateKey; }
			// Throws for an unregistered key before touching the current state, so a failed change
			// leaves the machine as it was. A forced change to the same key exits and re-enters
			// the same object.
			private set
			{
				TState newState;
				if( !(m_statesByKey.TryGetValue( value, out newState )) )
				{
					throw new Exception( string.Format("State \"{0}\" has not been assigned.", value) );
				}

				if ( m_currentState != null )
				{
					if ( Debug ) Tracer.d( "Destroying state "+this );
					m_currentState.Exit();
				}

				m_currentStateKey = value;
				m_currentState = newState;
				
				if ( m_currentState != null )
				{
					if ( Debug ) Tracer.d( "Starting state "+this );
					m_currentState.Enter();
				}

				m_stateAssigned = true;
			}
		}

		public void SendSignal( ISignal signal )
		{
			if ( m_currentState != null )
			{
				m_currentState.OnSignal( signal );
			}
		}

		/// <summary>
		/// Exceptions from Execute are logged and not rethrown, so the caller's update loop keeps
		/// going.
		/// </summary>
		public void Update()
		{
			try
			{
				if( m_currentState != null ) m_currentState.Execute();
			}
			catch( Exception e )
			{
				UnityEngine.Debug.LogException( e );
			}
		}

		/// <summary>
		/// Rejects duplicate keys and null states, then attaches the state to this machine.
		/// </summary>
		public void AddState( TKey key, TState state )
		{
			if ( m_statesByKey.ContainsKey(key) )
			{
				throw new ArgumentException( string.Format("A state handler has already been assigned for the state \"{0}\".", key) );
			}

			if ( state == null ) throw new ArgumentNullException( "state" );

			state.StateMachine = this;
			
			m_statesByKey.Add( key, state );
		}

		public void Goto( TKey state, bool force = false )
		{
			// Before any state is set the current key is default(TKey). Without this line, a first
			// Goto to that default value would be skipped.
			force |= !m_stateAssigned;

			if ( force || !state.Equals(CurrentState) )
			{
				CurrentState = state;
			}
		}

		/// <summary>
		/// Calls Init on each registered state once; later calls do nothing, so states added after
		/// Run are never initialised here.
		/// </summary>
		public void Run()
		{
			if ( !m_isRunning )
			{
				foreach(var idStatePair in m_statesByKey)
				{
					idStatePair.Value.Init();
				}
				
				m_isRunning = true;
			}
		}

		/// <summary>
		/// Names are lowercased, so "Open" and "open" are one transition. Adding the same name from
		/// the same state replaces its target.
		/// </summary>
		public void AddTransition( string name, TKey from, TKey to )
		{
			Dictionary<string, TKey> toByAttempt;
			if ( !(m_transitionTable.TryGetValue( from, out toByAttempt )) )
			{
				toByAttempt = new Dictionary<string, TKey>();
			}

			toByAttempt[name.ToLower()] = to;

			m_transitionTable[from] = toByAttempt;
		}

		public bool AttemptTransition( string name )
		{
			Dictionary<string, TKey> toByAttempt;
			TKey to;
			if ( m_transitionTable.TryGetValue( m_currentStateKey, out toByAttempt) )
			{
				if ( toByAttempt.TryGetValue( name.ToLower(), out to ) )
				{
					// The Goto is forced, so a transition back to the current state still runs
					// Exit and Enter.
					Goto( to, force: true );
					return true;
				}
			}
			
			return false;
		}
	}

}
