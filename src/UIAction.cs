using Engine;
using UnityEngine;
using System;

public abstract class UIAction
{
    #region Public Properties

    public bool HasCompleted { get; protected set; }

    #endregion

    #region Public Abstract Functions

    /// <summary>
    /// Attempts to perform the action.
    /// </summary>
    /// <param name="onCompleteAction">An action to execute once the action is complete.</param>
    /// <returns>True if the action was able to be performed, else false.</returns>
    public abstract bool Attempt(Action<UIAction> onCompleteAction);

    #endregion

    #region Object Constructors

    protected UIAction()
    {
    }

    protected UIAction(Action action)
        : this()
    {
    }

    #endregion
}
