using Engine;
using UnityEngine;

/// <summary>
/// Looks around from the base view: Yaw turns the view about the world up, Pitch tilts it, in degrees within the
/// limits. The view eases towards the asked angles, so it swings back smoothly when they return to 0.
/// </summary>
public class PivotCameraModifier : CameraModifier
{
    public float Pitch;
    public float Yaw;
    public float MaxPitch = 60f;
    public float MaxYaw = 120f;
    public float EaseRate = 10f;

    private float m_pitch;
    private float m_yaw;

    protected override void OnUpdate()
    {
        base.OnUpdate();
        float t = Mathf.Clamp01(EaseRate * Time.deltaTime);
        m_pitch = Mathf.Lerp(m_pitch, Mathf.Clamp(Pitch, -MaxPitch, MaxPitch), t);
        m_yaw = Mathf.Lerp(m_yaw, Mathf.Clamp(Yaw, -MaxYaw, MaxYaw), t);
    }

    protected override POV ModifyPOV(CameraBase baseCamera)
    {
        POV pov = baseCamera.POV.Clone();
        pov.Orientation = Quaternion.AngleAxis(m_yaw, Vector3.up) * pov.Orientation * Quaternion.AngleAxis(m_pitch, Vector3.right);
        return pov;
    }
}
