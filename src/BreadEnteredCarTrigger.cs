/*
 * One-shot trigger: the first bread entry broadcasts BreadEnteredCarSignal, then disabling makes
 * the base class ignore further entries.
 */
using UnityEngine;
using Engine.Messaging;
public class BreadEnteredCarTrigger : BreadTriggerVolume 
{
    override protected void OnBreadEnter(BreadControl bread)
    {
        this.Broadcast(new BreadEnteredCarSignal());
        enabled = false;
    }
}
