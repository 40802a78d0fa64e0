/*
 * Spins the axle about SpinAxis, then turns it by TurnAngle plus a fixed 90 degrees about
 * TurnAxis, writing the world rotation each frame.
 */
using UnityEngine;

public class CarAxel : MonoBehaviour 
{
    public float SpinRate;
    public float TurnAngle;

    public Vector3 SpinAxis = Vector3.right;
    public Vector3 TurnAxis = Vector3.forward;

    private float _spinPosition;

	// Update is called once per frame
	void Update () 
    {

        // Accumulates the spin angle: SpinRate 360 gives one full turn per second.
        _spinPosition += SpinRate * Time.deltaTime;
        // The spin is applied first and the turn on top of it. Because this sets world rotation,
        // the parent's rotation does not carry over.
        transform.rotation = Quaternion.AngleAxis(90+TurnAngle, TurnAxis) *Quaternion.AngleAxis(_spinPosition, SpinAxis);
	}
}
