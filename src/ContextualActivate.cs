/*
 * Switches listed GameObjects and Behaviours on or off to match a context of type T taken from the
 * game context. OnEnable subscribes to the context's Enabled and Disabled events, and OnDisable
 * removes them. Start applies the context's current IsValid state once, so the objects match the
 * context before any event fires. As a generic component, it is attached through a closed
 * subclass.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine;


public class ContextualActivate <T> : MonoBehaviour where T : Context
{
    [SerializeField]
    private List<GameObject> Objects;

    [SerializeField]
    private List<Behaviour> Scripts;

    void OnEnable ()
    {

        // A missing game context or context object is logged rather than thrown, and nothing gets
        // subscribed.
        GameContext gameContext = Game.Context;
        if (gameContext != null)
        {
            T target = gameContext.Get<T>();
            if (target != null)
            {
                target.Enabled += OnContextActivated;
                target.Disabled += OnContextDeactivated;
            }
            else
            {
                Debug.LogError("Context is null on " + gameObject.name + " " + GetType().Name);
            }
        }
        else
        {
            Debug.LogError("Game context is null on " + gameObject.name + " " + GetType().Name);
        }

    }

    void OnDisable()
    {
        GameContext gameContext = Game.Context;
        if (gameContext == null) return;
        T target = gameContext.Get<T>();
        if (target == null) return;
        target.Enabled -= OnContextActivated;
        target.Disabled -= OnContextDeactivated;
    }

    void OnContextDeactivated()
    {
        // Objects and scripts are switched together, in list order.
        foreach (GameObject go in Objects)
        {
            go.SetActive(false);
        }
        foreach (Behaviour script in Scripts)
        {
            script.enabled = false;
        }
    }

    void OnContextActivated()
    {

        foreach (GameObject go in Objects)
        {
            go.SetActive(true);
        }
        foreach (Behaviour script in Scripts)
        {
            script.enabled = true;
        }
    }



    void Start()
    {
        // Unlike OnEnable, this step requires both Game.Context and its T to exist.
        T target = Game.Context.Get<T>();
        if (target.IsValid)
        {
            OnContextActivated();
        }
        else
        {
            OnContextDeactivated();
        }

    }
}
