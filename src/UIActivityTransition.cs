/*
 * Moves to a target UIActivity when its conditions hold, after running its actions. Attempt checks
 * the conditions and then calls Execute. Execute records a RunState for each action and starts it.
 * It calls the completion callback when every non-null action has completed or failed. An action
 * reports success through its callback, or fails at once by returning false from UIAction.Attempt.
 */
using Engine;
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;

// A trigger will fire, causing us to transition to another activity...

public class UIActivityTransition
{
    #region Private Members

    private List<UIAction>  m_actions      = new List<UIAction>();
    private List<Func<bool>> m_conditions   = new List<Func<bool>>();

    /// <summary>
    /// Progress of each action during the current Execute. None means registered but not yet
    /// started.
    /// </summary>
    private enum RunState
    {
        None,
        Running,
        Complete,
        Fail
    }

    private Action<UIActivityTransition> m_onCompleteAction;

    /// <summary>
    /// Rebuilt on every Execute. Its keys are the non-null actions.
    /// </summary>
    private Dictionary<UIAction, RunState> m_states = new Dictionary<UIAction, RunState>();

    #endregion Private Members

    /// <summary>
    /// The activity being transitioned to.
    /// </summary>
    public UIActivity TargetActivity;

    public UIActivityTransition(UIActivity activity, UIAction action, Func<bool> condition)
        : this(activity)
    {
        AddActions(action);
        AddConditions(condition);
    }

    public UIActivityTransition(UIActivity activity, UIAction[] actions, Func<bool> condition)
        : this(activity)
    {
        AddActions(actions);
        AddConditions(condition);
    }

    public UIActivityTransition(UIActivity activity, UIAction action, Func<bool>[] conditions)
        : this(activity)
    {
        AddActions(action);
        AddConditions(conditions);
    }

    public UIActivityTransition(UIActivity activity, UIAction[] actions, Func<bool>[] conditions)
        : this(activity)
    {
        AddActions(actions);
        AddConditions(conditions);
    }

    public UIActivityTransition(UIActivity activity, params UIAction[] actions)
        : this(activity)
    {
        AddActions(actions);
    }

    public UIActivityTransition(UIActivity activity)
    {
        TargetActivity = activity;
    }

    public List<Func<bool>> Conditions
    {
        get
        {
            return m_conditions;
        }
    }

    public void AddConditions(params Func<bool>[] conditions)
    {
        m_conditions.AddRange(conditions);
    }

    public void AddActions(params UIAction[] actions)
    {
        m_actions.AddRange(actions);
    }

    /// <summary>
    /// Attempts to execute the transition.
    /// </summary>
    /// <returns>True if the transition was successful, else false.</returns>
    public bool Attempt(Action<UIActivityTransition> onCompleteAction)
    {
        // Null conditions are ignored and an empty list passes. A single condition returning false
        // stops the transition before any action runs.
        if (Conditions.Any(condition => condition != null && !condition()))
        {
            return false;
        }

        Execute(onCompleteAction);

        return true;
    }

    private void CheckCompleted(Action<UIActivityTransition> onTransitionComplete)
    {
        // Null actions count as finished. With no non-null actions, Execute never reaches this
        // check, so the callback is not invoked.
        if (this.m_actions.All(ranAction => ranAction == null || this.m_states[ranAction] == RunState.Complete || this.m_states[ranAction] == RunState.Fail))
        {
            if (onTransitionComplete != null)
            {
                onTransitionComplete(this);
            }
        }
    }

    protected void OnCompleted()
    {
        if (m_onCompleteAction != null)
        {
            m_onCompleteAction(this);
        }
    }

    public void Execute(Action<UIActivityTransition> onTransitionComplete)
    {
        this.m_states.Clear();

        // Every action is registered before any runs, so CheckCompleted can read each action's
        // state even from a callback fired inside Attempt. Listing the same action instance twice
        // makes Add throw ArgumentException.
        foreach (var transitionAction in this.m_actions.Where(a => a != null))
        {
            this.m_states.Add(transitionAction, RunState.None);
        }

        // Run each transition...
        foreach (var transitionAction in this.m_actions)
        {
            if (transitionAction != null)
            {
                this.m_states[transitionAction] = RunState.Running;

                // The callback updates the state of the action it was created for.
                var actionCopy = transitionAction;
                // Example with actions A and B: A completes inside its own Attempt, leaving A
                // Complete and B None, so nothing fires. B's Attempt then returns false, B becomes
                // Fail, and the callback fires.
                if (!transitionAction.Attempt(
                    completedAction =>
                    {
                        this.m_states[actionCopy] = RunState.Complete;

                        CheckCompleted(onTransitionComplete);
                    }))
                {
                    Debug.LogWarning("Failed to perform transition action");
                    this.m_states[transitionAction] = RunState.Fail;
                    CheckCompleted(onTransitionComplete);
                }
            }
        }
    }
}
