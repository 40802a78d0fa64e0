using Engine;
using Engine.Cameras;
using UnityEngine;

/// <summary>
/// A third-person camera that orbits its target's focal point at Zoom distance, turning smoothly towards the
/// orientation (Euler angles: pitch, yaw, roll) it is asked for.
/// </summary>
public class OrbitCamera : ThirdPersonCamera
{
    public float Zoom = 10f;
    public float FOV = 60f;
    public Vector3 FocalOffset = Vector3.zero;
    public float TurnRate = 10f;

    protected Vector3 m_orientationEA;
    protected Vector3 m_desiredEA;
    protected Vector3 m_previousFocalPoint;

    protected override void OnStart()
    {
        base.OnStart();
        m_orientationEA = m_desiredEA = transform.eulerAngles;
        m_previousFocalPoint = GetFocalPoint();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        float t = Mathf.Clamp01(TurnRate * Time.deltaTime);
        m_orientationEA.x = Mathf.LerpAngle(m_orientationEA.x, m_desiredEA.x, t);
        m_orientationEA.y = Mathf.LerpAngle(m_orientationEA.y, m_desiredEA.y, t);
        m_orientationEA.z = Mathf.LerpAngle(m_orientationEA.z, m_desiredEA.z, t);
    }

    /// <summary>
    /// Turns the desired orientation by the given pitch, yaw and roll.
    /// </summary>
    public void Orbit(Vector3 pitchYawRoll)
    {
        m_desiredEA += pitchYawRoll;
    }

    public void Yaw(float degrees)
    {
        m_desiredEA.y += degrees;
    }

    public override void FaceDirection(Vector3 direction)
    {
        if (direction.sqrMagnitude > 0f)
        {
            m_desiredEA.y = Quaternion.LookRotation(direction).eulerAngles.y;
        }
    }

    public override Vector3 GetFocalPoint()
    {
        return (target != null ? target.position : transform.position) + FocalOffset;
    }

    public override float GetIdealDistance()
    {
        return Zoom;
    }

    protected override POV CalculatePOV()
    {
        m_previousFocalPoint = GetFocalPoint();
        var orientation = Quaternion.Euler(m_orientationEA);
        var position = m_previousFocalPoint - orientation * Vector3.forward * GetIdealDistance();
        return new POV(position, orientation, FOV);
    }
}
