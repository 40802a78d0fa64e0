/*
 * Each physics step adds DirectionDelta, scaled by the 0.02 s base step, as continuous torque about
 * Body's local axes, so the torque per second does not depend on the step rate.
 */
using UnityEngine;

/// <summary>
/// Apply torque force to simulation via Rigidbody.AddRelativeTorque
/// </summary>
public class SpinRigidBody : MonoBehaviour
{
    public Rigidbody Body;  // refecrence to rigidbody
    public Vector3 DirectionDelta = Vector3.zero;    // direction to represent torque force being applied per second

    protected void FixedUpdate()
    {
        // apply torque
        Body.AddRelativeTorque(DirectionDelta * 0.02f);
    }
}
