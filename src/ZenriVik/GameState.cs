/*
 * Base for the MonoBehaviour states of the game machine. The public Init, Enter, Execute and Exit
 * methods forward to virtual hooks that subclasses override. Signals are sent to handlers
 * registered per exact signal type with AddSignalHandler. Each handler runs separately, and its
 * exceptions are logged so the remaining handlers still run. Navigation helpers do nothing, or
 * return false, while no StateMachine is set.
 */
using Engine.Messaging;
using Engine.Systems.FSM;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenriVik
{
	public abstract class GameState : MonoBehaviour, IState<GameLogic.States>
	{
		protected GameState() { }

		private Dictionary<System.Type, Action<IStateSignal>> m_signalHandlers = new Dictionary<System.Type, Action<IStateSignal>>();

		public LTGame Game { get; set;}

		public void Init()
		{
			OnInit();
		}


		public void Enter()
		{
			OnEnter();
		}

		public void Execute()
		{
			OnExecute();
		}

		public void Exit()
		{
			OnExit();
		}

		protected virtual void OnInit() { }
		protected virtual void OnEnter() { }
		protected virtual void OnExecute() { }
		protected virtual void OnExit() { }

		public IStateMachine<GameLogic.States> StateMachine { get; set; }

		public void GotoState(GameLogic.States state, bool force)
		{
			if (StateMachine != null)
			{
				StateMachine.Goto(state, force);
			}
		}

        public bool AttemptTransition(string transitionName)
        {
            return StateMachine == null ? false : StateMachine.AttemptTransition(transitionName);
        }

		public void GotoState(GameLogic.States state)
		{
			if (StateMachine != null)
			{
				StateMachine.Goto(state, false);
			}
		}

		
		protected void AddSignalHandler<TSignal>(Action<IStateSignal> handler) where TSignal : IStateSignal
		{
			// A second registration for the same type adds to the delegate, so every handler runs
			// in registration order.
			if (m_signalHandlers.ContainsKey(typeof(TSignal)))
			{
				m_signalHandlers[typeof(TSignal)] += handler;
			}
			else
			{
				m_signalHandlers.Add(typeof(TSignal), handler);
			}
		}

		public virtual void OnSignal(ISignal signal)
		{
			Action<IStateSignal> handler;
			// The lookup uses the signal's exact runtime type, so a handler for a base signal type
			// never receives derived signals.
			if (m_signalHandlers.TryGetValue(signal.GetType(), out handler))
			{
				if(handler != null)
				{
					// Invokes the delegates one by one instead of calling the combined delegate,
					// so an exception in one handler is logged and does not stop the rest.
					var handlerList = handler.GetInvocationList();
					for (int i = 0; i < handlerList.Length; i++)
					{
						try
						{
							handlerList[i].DynamicInvoke(signal as IStateSignal);
						}
						catch (Exception e)
						{
							UnityEngine.Debug.LogException(e);
						}
					}
				}
			}
		}

		protected MonoBehaviour GetCameraEffect(string effectName)
		{
			// GetComponent(string) looks the component up by type name and returns null when the
			// main camera has none.
			var component = this.Game.MainCamera.GetComponent(effectName);

			if (component != null)
			{
				return (MonoBehaviour)component;
			}

			return null;
		}
	}
}
