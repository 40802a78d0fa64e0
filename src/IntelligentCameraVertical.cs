using Engine;
using Engine.Cameras;
using UnityEngine;

/// <summary>
/// A follow camera that orbits its target at Distance: angleX turns it round (yaw), angleY tilts it (pitch, negative
/// looks down), each clamped to its range when asked (camera trigger volumes set them). The focal point follows the
/// target closely sideways and more slowly up and down, so bounces don't shake the view.
/// </summary>
public class IntelligentCameraVertical : ThirdPersonCamera
{
    public float Distance = 6f;
    public float FOV = 60f;
    public Vector3 FocalOffset = Vector3.zero;
    public float HorizontalTrackingSpeed = 10f;
    public float VerticalTrackingSpeed = 3f;

    public bool ClampYaw;
    public float YawClampLow = -180f;
    public float YawClamp = 180f;
    public bool ClampPitch;
    public float PitchClampLow = -80f;
    public float PitchClamp = 80f;

    private Vector3 m_focalPoint;
    private bool m_tracking;

    public override void FaceDirection(Vector3 direction)
    {
        if (direction.sqrMagnitude > 0f)
        {
            angleX = Quaternion.LookRotation(direction).eulerAngles.y;
        }
    }

    public override Vector3 GetFocalPoint()
    {
        return m_focalPoint;
    }

    public override float GetIdealDistance()
    {
        return Distance;
    }

    protected override void OnTargetChanged(Transform oldTarget, Transform newTarget)
    {
        base.OnTargetChanged(oldTarget, newTarget);
        m_tracking = false;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        if (ClampYaw)
        {
            angleX = Mathf.Clamp(Mathf.DeltaAngle(0f, angleX), YawClampLow, YawClamp);
        }
        if (ClampPitch)
        {
            angleY = Mathf.Clamp(Mathf.DeltaAngle(0f, angleY), PitchClampLow, PitchClamp);
        }

        Vector3 ideal = (target != null ? target.position : transform.position) + FocalOffset;
        if (!m_tracking)
        {
            m_focalPoint = ideal;
            m_tracking = true;
            return;
        }
        float horizontal = Mathf.Clamp01(HorizontalTrackingSpeed * Time.deltaTime);
        float vertical = Mathf.Clamp01(VerticalTrackingSpeed * Time.deltaTime);
        m_focalPoint.x = Mathf.Lerp(m_focalPoint.x, ideal.x, horizontal);
        m_focalPoint.z = Mathf.Lerp(m_focalPoint.z, ideal.z, horizontal);
        m_focalPoint.y = Mathf.Lerp(m_focalPoint.y, ideal.y, vertical);
    }

    protected override POV CalculatePOV()
    {
        Quaternion orientation = Quaternion.Euler(-angleY, angleX, angleZ);
        return new POV(m_focalPoint - orientation * Vector3.forward * Distance, orientation, FOV);
    }
}
