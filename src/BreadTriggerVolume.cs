/*
 * Base class for volumes that react to bread. Unity's trigger callbacks map the collider to a
 * BreadBody and pass its controller to the virtual OnBreadEnter or OnBreadExit, which subclasses
 * override.
 */
using UnityEngine;

public abstract class BreadTriggerVolume : IamBehaviour 
{
    public bool SetOnEntry = true;
    public bool ResetOnExit = true;

    virtual protected void OnBreadEnter(BreadControl bread) {}
    virtual protected void OnBreadExit(BreadControl bread) {}

    void OnTriggerEnter(Collider collider)
    {
        // Unity still sends trigger messages to disabled scripts, so subclasses stop reacting by
        // clearing enabled only because of this check.
        if (!enabled)
            return;

        // SetOnEntry false suppresses enter callbacks and ResetOnExit false suppresses exit ones;
        // colliders that don't belong to bread are ignored below.
        if (!SetOnEntry)
            return;

        BreadBody body = BreadBody.Find(collider);
        if (body != null)
            OnBreadEnter(body.Controller);
    }

    void OnTriggerExit(Collider collider)
    {
        if (!enabled)
            return;

        if (!ResetOnExit)
            return;

        BreadBody body = BreadBody.Find(collider);
        if (body != null)
            OnBreadExit(body.Controller);
    }
}
