/*
 * Wraps an action with a list of boolean preconditions. Attempt returns false without running the
 * action if any non-null precondition returns false. Null entries are skipped, and an empty list
 * lets the action always run.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Engine.Core
{
    public class ConditionalAction
    {
        private Action m_action;
        private List<Func<bool>> m_preconditions = new List<Func<bool>>();

        public ConditionalAction(Action action, params Func<bool>[] criterion)
        {
            m_action = action;
            AddPrecondition(criterion);
        }

        public void AddPrecondition(params Func<bool>[] criterion)
        {
            m_preconditions.AddRange(criterion);
        }

        public bool Attempt()
        {
            // Any stops at the first false, so preconditions after it are not evaluated.
            if (m_preconditions.Any(precondition => (precondition != null) && precondition() == false))
            {
                return false;
            }

            m_action();
            return true;
        }
    }
}
