/*
 * Each physics step adds DirectionDelta, scaled by the fixed timestep, as torque about Body's
 * local axes, so the torque per second does not depend on the step rate.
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
        Body.AddRelativeTorque(DirectionDelta * Time.fixedDeltaTime);
    }
}
