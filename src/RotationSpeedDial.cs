/*
 * Turns a dial rigidbody into an on/off switch for a hinge motor. When the dial's z rotation
 * passes 15 degrees, the motor targets 500; otherwise it targets 0, and each change plays a click.
 * While the motor is on, two looping 3D sounds are kept alive and crossfaded by the hinge's
 * current speed. Start resets the dial and the motor, and FixedUpdate then polls the angle on
 * every physics step.
 */
using Assets.Scripts.Core;
using UnityEngine;

public class RotationSpeedDial : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.HingeJoint _controlledHinge;

    [SerializeField]
    private UnityEngine.Vector3 _startDialRotation;

    /// <summary>
    /// Applied to the dial rigidbody's maxAngularVelocity in Start.
    /// </summary>
    [SerializeField]
    private float _maxDialVelocity = 0.1f;

    /// <summary>
    /// JointMotor is a struct, so changes to this copy only take effect once it is assigned back to
    /// the hinge.
    /// </summary>
    private JointMotor _motor;

    private bool _on;

    private Rigidbody _rb;

    private IAudioHandle _staleSfx;

    private IAudioHandle _movingSfx;

    protected void Start()
    {
        // Starts the dial at 6 degrees on z, below the 15 degree threshold, so it begins off.
        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 6));

        _motor = _controlledHinge.motor;
        _motor.targetVelocity = 0;
        _controlledHinge.motor = _motor;

        _rb = GetComponent<Rigidbody>();
        _rb.maxAngularVelocity = _maxDialVelocity;

        this._on = false;
    }

    protected void FixedUpdate()
    {
        // eulerAngles.z lies in 0..360, so a dial turned slightly below zero reads near 360 and
        // also counts as on.
        var on = transform.eulerAngles.z > 15f;
        if (on != this._on)
        {
            this._on = on;
            this._motor.targetVelocity = !this._on ? 0 : 500;
            this._controlledHinge.motor = this._motor;

            GameServices.Try<IAudioService>(s =>
            {
                s.Play3DSoundAtPosition("WashingMachineDialClick", transform.position);
            });
        }

        if (this._on)
        {
            // Both loops are recreated together if either one is missing or has stopped, which
            // keeps them started in step.
            if (this._staleSfx == null || !this._staleSfx.Active || this._movingSfx == null || !this._movingSfx.Active)
            {
                this.DestroySounds();
                var pos = _controlledHinge.transform.position;
                this._staleSfx = GameServices.Get<IAudioService>().Play3DSoundAtPosition("WashingMachineStale", pos, true);
                this._movingSfx = GameServices.Get<IAudioService>().Play3DSoundAtPosition("WashingMachineLoop", pos, true);
            }

            var v = this._controlledHinge.velocity;
            // Dividing by the 500 target gives about 0 at rest and 1 at full speed. For example,
            // 250 gives both sounds a volume of 0.5.
            var vel = v / 500f;
            this._staleSfx.Volume = 1f - vel;
            this._movingSfx.Volume = vel;
        }
        else
            this.DestroySounds();
    }

    private void DestroySounds()
    {
        // Only active handles are stopped and cleared. An inactive handle stays referenced until
        // the on-state check replaces it.
        if (this._staleSfx != null && this._staleSfx.Active)
        {
            this._staleSfx.StopAndDestroy();
            this._staleSfx = null;
        }

        if (this._movingSfx != null && this._movingSfx.Active)
        {
            this._movingSfx.StopAndDestroy();
            this._movingSfx = null;
        }
    }
}
