/*
 * Relays collision enter and stay events from its GameObject to callbacks supplied by another
 * component, either through Setup on an existing instance or through Create, which adds and wires
 * a new one.
 */
using System;
using UnityEngine;

public class ImpactNoiseCollisionDispatcher : MonoBehaviour
{
    Action<Collision> _collisionEnterCallback;
    Action<Collision> _collisionStayCallback;

    protected void Start()
    {
        // Create assigns both callbacks right after AddComponent, before Start runs, so only an
        // instance never wired reaches this error.
        if (_collisionStayCallback == null || _collisionEnterCallback == null)
        {
            Debug.LogError(string.Format("ImpactNoiseCollisionDispatcher has no callbacks assigned.  Perhaps it was loaded in the editor. {0}", this.gameObject.LongName()));
        }
    }

    protected void OnCollisionEnter(Collision collision)
    {
        // The null-conditional calls let a dispatcher with missing callbacks ignore collisions.
        _collisionEnterCallback?.Invoke(collision);
    }

    protected void OnCollisionStay(Collision collision)
    {
        _collisionStayCallback?.Invoke(collision);
    }

    public void Setup(Action<Collision> collisionEnter, Action<Collision> collisionStay)
    {
        _collisionEnterCallback = collisionEnter;
        _collisionStayCallback = collisionStay;
    }

    public static ImpactNoiseCollisionDispatcher Create(GameObject parent, Action<Collision> collisionEnter, Action<Collision> collisionStay)
    {
        var dispatcher = parent.AddComponent<ImpactNoiseCollisionDispatcher>();
        dispatcher._collisionEnterCallback = collisionEnter;
        dispatcher._collisionStayCallback = collisionStay;
        return dispatcher;
    }
}
