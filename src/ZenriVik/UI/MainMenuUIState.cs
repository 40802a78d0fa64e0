/*
 * Base class for main-menu states. The state machine calls Init, Enter, Execute and Exit, which
 * track IsActive and forward to the virtual On* hooks that subclasses override. Signals reach
 * OnSignal and are dispatched by their exact runtime type to the one handler registered for that
 * type, and GotoState asks the owning machine to switch state.
 */
using System;
using Engine.Systems.FSM;
using Engine.Messaging;
using System.Collections.Generic;
using UnityEngine;
using ZenriVik;

namespace ZenriVik.UI
{
  public class MainMenuUIState : MonoBehaviour, IState<MainMenuStates> {
    public LTGame Game { get; set; }
    public MainMenuData Menu { get; set; }
    bool m_active = false;
    /// <summary>
    /// True from the start of Enter to the end of Exit, so completion callbacks can tell whether
    /// the state is still current.
    /// </summary>
    public bool IsActive { get { return m_active; } }

    public void Init() {
      OnInit();
    }

    public void Enter() {
      m_active = true;
      OnEnter();
    }

    public void Execute() {
      OnExecute();
    }

    public void Exit() {
      OnExit();
      // Cleared after OnExit, so IsActive is still true while OnExit runs.
      m_active = false;
    }

    protected virtual void OnInit() {}
    protected virtual void OnEnter() {}
    protected virtual void OnExecute() {}
    protected virtual void OnExit() {}

    public IStateMachine<MainMenuStates> StateMachine { get; set; }

    public void GotoState(MainMenuStates state, bool force) {
      // Without a StateMachine, the request is dropped.
      if (StateMachine != null) {
        StateMachine.Goto(state, force);
      }
    }

    public void GotoState(MainMenuStates state) {
      if (StateMachine != null) {
        // Behaves like the two-argument overload with force set to false.
        StateMachine.Goto(state, false);
      }
    }

    Dictionary<Type, Action<IStateSignal>> m_signalHandlers = new Dictionary<Type, Action<IStateSignal>>();

    protected void AddSignalHandler<TSignal>(Action<IStateSignal> handler) where TSignal : IStateSignal
    {
        // One handler per signal type: registering again replaces the earlier handler.
        m_signalHandlers[typeof(TSignal)] = handler;
    }

    protected void RemoveSignalHandler<TSignal>(Action<IStateSignal> handler) where TSignal : IStateSignal
    {
        Action<IStateSignal> existing;
        // Removes the entry only when the stored handler equals the given one, so a different
        // handler stays registered.
        if (m_signalHandlers.TryGetValue(typeof(TSignal), out existing) && existing == handler)
        {
            m_signalHandlers.Remove(typeof(TSignal));
        }
    }

    protected void ClearSignalHandler<TSignal>(Action<IStateSignal> handler) where TSignal : IStateSignal
    {
        // Removes the entry for the type whatever handler is passed.
        m_signalHandlers.Remove(typeof(TSignal));
    }

    public virtual void OnSignal(ISignal signal)
    {
        Action<IStateSignal> handler;
        // The lookup uses the exact runtime type, so a signal derived from a registered type does
        // not match.
        if(m_signalHandlers.TryGetValue(signal.GetType(), out handler))
        {
            try
            {
                if (handler != null)
                {
                    handler(signal as IStateSignal);
                }
            }
            catch (Exception e)
            {
                // The exception is logged with the handler's class and method name and is not
                // rethrown, so one failing handler does not stop signal forwarding.
                UnityEngine.Debug.LogError(string.Format("Error invoking callback {0}.{1}.", handler.Target.GetType().Name, handler.Method.Name));
                UnityEngine.Debug.LogException(e);
            }
        }
    }

    void OnDestroy()
    {
      m_signalHandlers.Clear();
    }
  }
}
