/*
 * One-shot trigger: on the first bread entry it broadcasts BreadTouchedBobSignal with the driver
 * found in Awake, if one exists, and it disables itself either way.
 */
using UnityEngine;

public class BreadTouchBobTrigger : BreadTriggerVolume 
{
    private BobTheDriver _bob;

    void Awake()
    {
        _bob = FindObjectOfType<BobTheDriver>();
    }

    override protected void OnBreadEnter(BreadControl bread)
    {
        if (_bob)
            this.Broadcast(new BreadTouchedBobSignal(_bob));

        enabled = false;
    }
}
