/*
 * Holds one key code per traversal action, starting from fixed defaults. Changed is raised on each
 * SetBinding call made after a handler subscribes. Save hands the whole object to preferences
 * storage.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class TraversalKeyBindings 
{
    public enum Actions
    {
        GrabTL,
        GrabTR,
        GrabBL,
        GrabBR,
        PivotTL,
        PivotTR,
        PivotBL,
        PivotBR,
        MoveForward,
        MoveBackward,
        MoveLeft,
        MoveRight
    }

    /// <summary>
    /// Fired when ANY changes are made to any bindings.
    /// </summary>
    public event Action Changed;

    /// <summary>
    /// One key per action; SetBinding overwrites, so two actions may share a key but one action
    /// never has two keys.
    /// </summary>
    private Dictionary<Actions, KeyCode> m_binding = new Dictionary<Actions, KeyCode>();

    public TraversalKeyBindings()
    {
        this.SetBinding(Actions.GrabTL, KeyCode.Q);
        this.SetBinding(Actions.GrabTR, KeyCode.W);
        this.SetBinding(Actions.GrabBL, KeyCode.E);
        this.SetBinding(Actions.GrabBR, KeyCode.R);
        this.SetBinding(Actions.PivotTL, KeyCode.Alpha1);
        this.SetBinding(Actions.PivotTR, KeyCode.Alpha2);
        this.SetBinding(Actions.PivotBL, KeyCode.Alpha3);
        this.SetBinding(Actions.PivotBR, KeyCode.Alpha4);
        this.SetBinding(Actions.MoveForward, KeyCode.UpArrow);
        this.SetBinding(Actions.MoveBackward, KeyCode.DownArrow);
        this.SetBinding(Actions.MoveLeft, KeyCode.LeftArrow);
        this.SetBinding(Actions.MoveRight, KeyCode.RightArrow);
    }

    public KeyCode GetBinding(Actions action)
    {
        // Throws KeyNotFoundException for a missing action; the constructor fills all twelve, so
        // entries can go missing only through the live Bindings dictionary.
        return this.m_binding[action];
    }

    /// <summary>
    /// Saves all bindings to persistant storage.
    /// </summary>
    public void Save()
    {
        ZenriVik.Preferences.SaveKeyBindings(this);
    }

    public void SetBinding(Actions action, KeyCode key)
    {
        this.m_binding[action] = key;

        if (this.Changed != null)
        {
            Changed();
        }
    }

    public IList<Actions> SupportedActions
    {
        // Returns a new list on each call, so changing it leaves the bindings alone; Bindings, by
        // contrast, exposes the live dictionary and its edits raise no Changed.
        get { return this.m_binding.Keys.ToList(); }
    }

    public Dictionary<Actions, KeyCode> Bindings
    {
        get { return this.m_binding; }
    }
}
