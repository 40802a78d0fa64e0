/*
 * Turns the wheel by writing its local z Euler angle, and each frame reads that angle back into
 * TurnAngle relative to its starting rotation.
 */
using UnityEngine;

public class CarSteeringWheel : MonoBehaviour
{
    private Rigidbody _rigidBody;
    private float _turnAngle;
    public float TurnAngle
    {
        get { return _turnAngle; }
        set 
        {
            // Writes value as the absolute z angle, not as an offset from the rotation captured in
            // Start.
            _turnAngle = value;

            Vector3 angles = transform.localEulerAngles;
            angles.z = value;
            transform.localEulerAngles = angles;
        }
    }

    private float _initialRotation;

    void Start()
    {
        _initialRotation = transform.localEulerAngles.z;
    }

    void Update()
    {
        // Converts to a signed offset and flips its sign: with initial 0 and z 350 the offset is
        // 350, which wraps to -10 and is stored as 10.
        _turnAngle = transform.localEulerAngles.z - _initialRotation;
        if (_turnAngle > 180)
        {
            _turnAngle = _turnAngle - 360;
        }
        _turnAngle = -_turnAngle;
    }
}
