/*
 * Tracks whether a set of boolean criteria holds and raises Enabled or Disabled when that result
 * flips between Update calls. A context is valid only if its Parent chain evaluates true and each
 * non-null criterion returns true, checked in order and stopping at the first failure. The
 * extension methods combine predicates lazily. The static Query forwards to the registry held in
 * Game.Context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class ContextExtensions
{
    public static Context.CriteriaPredicate Negate(this Context.CriteriaPredicate predicate)
    {
        return () => { return !predicate(); };
    }

    public static Context.CriteriaPredicate And(this Context.CriteriaPredicate thisPredicate, Context.CriteriaPredicate otherPredicate)
    {
        return () => { return thisPredicate() && otherPredicate(); };
    }

    public static Context.CriteriaPredicate Or(this Context.CriteriaPredicate thisPredicate, Context.CriteriaPredicate otherPredicate)
    {
        return () => { return thisPredicate() || otherPredicate(); };
    }
}

public class Context
{
    public static readonly Context Universal = new UniversalContext();

    /// <summary>
    /// IsValid starts true here, while the parameterless constructor leaves it false until the
    /// first Update.
    /// </summary>
    public Context(CriteriaPredicate criteria)
    {
        IsValid = true;
        AddCriteria(criteria);
    }

    public Context() { }
    
    List<CriteriaPredicate> m_criteria = new List<CriteriaPredicate>();
    /// <summary>
    /// Starting at true means a context that is valid on its first Update raises nothing, while one
    /// that is invalid on its first Update raises Disabled.
    /// </summary>
    bool m_wasValid = true;

    public event Action Enabled;
    public event Action Disabled;

    public Context Parent { get; set; }

    public static bool Query<T>(Predicate<T> query) where T : Context
    {
        return Game.Context.Query<T>(query);
    }
	
    public void AddCriteria(params CriteriaPredicate[] criteria)
    {
        m_criteria.AddRange(criteria);
    }

    public bool IsValid { get; private set; }

    protected virtual bool Evaluate()
    {
        // This calls Parent.Evaluate rather than reading Parent.IsValid, so the parent's criteria
        // are re-run here even if the parent has not been updated.
        if (Parent != null && !Parent.Evaluate())
            return false;

        foreach(var criterion in m_criteria)
        {
            if (criterion != null && !criterion.Invoke())
                return false;
        }
        return true;
    }

    private class UniversalContext : Context
    {
        public UniversalContext() : base()
        {
        }
    }

    public CriteriaPredicate Criteria
    {
        get
        {
            // Folds the current list into one And chain seeded with a predicate that returns true,
            // so an empty list yields an always-true predicate. Criteria added after this getter
            // runs are not seen by the predicate it returned.
            return m_criteria.Aggregate((CriteriaPredicate)(() => { return true; }), (current, criteriaPredicate) => current.And(criteriaPredicate));
        }
    }

    public delegate bool CriteriaPredicate();

    public virtual void Update()
    {
        IsValid = Evaluate();

        if (!m_wasValid && IsValid && Enabled != null)
            Enabled();

        if (m_wasValid && !IsValid && Disabled != null)
            Disabled();

        m_wasValid = IsValid;
    }
}
