/*
 * Base class for a named UI state. Begin, Update and End call the virtual OnBegin, OnUpdate and
 * OnEnd hooks. All three are guarded by IsRunning and log exceptions instead of throwing them.
 * Subclasses register handlers for named signals. Transitions to other activities are kept in a
 * list that callers search with FindTransitions. RequestActivity forwards to the controller given
 * to the constructor.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Engine
{
    public abstract class UIActivity : MonoBehaviour, IActivity
    {
        /// <summary>
        /// Assigned once in the constructor. RequestActivity needs it to be non-null.
        /// </summary>
        private readonly UIController m_controller;

        private List<UIActivityTransition> m_transitions = new List<UIActivityTransition>();

        /// <summary>
        /// Keys are stored in lower case, so signal lookup ignores case.
        /// </summary>
        private Dictionary<string, Action<string>> m_handlersByName = new Dictionary<string, Action<string>>();

        #region Constructors

        protected UIActivity(string name, UIController controller)
        {
            this.m_controller = controller;

            Name = name;
        }

        #endregion

        #region Public Properties

        public string Name { get; private set; }

        public bool IsRunning { get; private set; }

        #endregion

        #region Events

        protected virtual void OnUpdate() { }

        protected virtual void OnBegin() { }

        protected virtual void OnEnd(UIActivity nextActivity) { }

        #endregion

        #region Public Functions

        public void Begin()
        {
            // Calling Begin again while running is ignored, so OnBegin runs at most once per run.
            if (this.IsRunning)
            {
                return;
            }

            try
            {
                // This is set before OnBegin runs. An activity whose OnBegin throws therefore
                // still counts as running and still receives Update and End.
                this.IsRunning = true;

                OnBegin();
            }
            catch (Exception ex)
            {
                Debug.LogError("Encountered error during begin on activity \"" + this.Name + "\". " + ex.Message);
            }
        }

        public void Update()
        {
            // OnUpdate runs only between a successful Begin and End.
            if (!this.IsRunning)
            {
                return;
            }

            try
            {
                OnUpdate();
            }
            catch (Exception ex)
            {
                Debug.LogError("Encountered error during update on activity \"" + this.Name + "\"" + ex.Message);
            }
        }

        public void End(UIActivity nextActivity)
        {
            if (!this.IsRunning)
            {
                return;
            }

            try
            {
                // IsRunning is cleared only after OnEnd returns. If OnEnd throws, the activity
                // stays running and a later End calls OnEnd again.
                OnEnd(nextActivity);

                this.IsRunning = false;
            }
            catch (Exception ex)
            {
                Debug.LogError("Encountered error during end on activity \"" + this.Name + "\"" + ex.Message);
            }
        }

        public bool RequestActivity(string activityName)
        {
            return this.m_controller.RequestActivity(activityName);
        }

        #endregion

        #region Signal Handling

        public void SendSignal(string signal)
        {
            Action<string> onSignalAction;
            // The signal is lower-cased for lookup, but the handler receives it as sent. For
            // example, "Back" finds a handler registered as "BACK" and receives "Back".
            // Unregistered signals and null handlers are ignored.
            if (this.m_handlersByName.TryGetValue(signal.ToLower(), out onSignalAction) && onSignalAction != null)
            {
                onSignalAction(signal);
            }
        }

        protected void AddSignalHandler(string signal, Action<string> handler)
        {
            // Dictionary.Add throws ArgumentException if a handler is already registered for a
            // signal that differs only in case.
            this.m_handlersByName.Add(signal.ToLower(), handler);
        }
        #endregion Signal Handling

        #region Transitions

        /// <summary>
        /// Adds transitions to this activity.
        /// </summary>
        /// <param name="transitions">The transitions to add.</param>
        public void AddTransitions(IEnumerable<UIActivityTransition> transitions)
        {
            this.m_transitions.AddRange(transitions);
        }

        public void AddTransitions(params UIActivityTransition[] transition)
        {
            this.m_transitions.AddRange(transition);
        }

        public void AddTransition(UIActivity targetActivity, params UIAction[] transitionActions)
        {
            var transition = new UIActivityTransition(targetActivity);
            transition.AddActions(transitionActions);

            // A single transition argument binds to the params overload.
            AddTransitions(transition);
        }

        /// <summary>
        /// Finds transitions associated with this activity matching a rule.
        /// </summary>
        /// <param name="predicate">The query for the finding transitions.</param>
        /// <param name="out_transitions">The transitions matching <paramref name="predicate"/></param>
        /// <returns>True if any transitions could be found, else false.</returns>
        public bool FindTransitions(Predicate<UIActivityTransition> predicate, out List<UIActivityTransition> out_transitions)
        {
            // FindAll returns a new list that is empty when nothing matches, so out_transitions is
            // never null.
            out_transitions = this.m_transitions.FindAll(predicate);
            return out_transitions.Count != 0;
        }

        #endregion

        public virtual void OnTransitioningTo()
        {
        }
    }
}
