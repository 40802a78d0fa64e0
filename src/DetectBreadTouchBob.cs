/*
 * When a bread body collides with this object, broadcasts BreadTouchedBobSignal with the driver
 * found on this object or a parent, then disables itself.
 */
using UnityEngine;

public class DetectBreadTouchBob : IamBehaviour 
{
	void OnCollisionEnter (Collision collision)
    {
        BreadBody body = BreadBody.Find(collision.collider);

        if (body != null)
        {
            BobTheDriver bob = GetComponentInParent<BobTheDriver>();
            if (bob)
                this.Broadcast(new BreadTouchedBobSignal(bob));

            enabled = false;
        }
    }
}
