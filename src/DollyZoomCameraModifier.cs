using Engine;
using Engine.Cameras;
using UnityEngine;

/// <summary>
/// The dolly zoom (vertigo) on the base view: by Contribution the field of view goes towards TargetFOV while the
/// camera moves along its view so that the subject (FocalCamera's focal point, else FocalDistance ahead) keeps its
/// size on screen.
/// </summary>
public class DollyZoomCameraModifier : CameraModifier
{
    public float TargetFOV = 20f;
    public ThirdPersonCamera FocalCamera;
    public float FocalDistance = 10f;
    [Range(0f, 1f)]
    public float Contribution;

    protected override POV ModifyPOV(CameraBase baseCamera)
    {
        POV pov = baseCamera.POV.Clone();
        float contribution = Mathf.Clamp01(Contribution);
        if (contribution <= 0f)
        {
            return pov;
        }

        float distance = FocalCamera != null ? Vector3.Distance(pov.Position, FocalCamera.GetFocalPoint()) : FocalDistance;
        float fov = Mathf.Lerp(pov.FOV, TargetFOV, contribution);
        float halfWidth = distance * Mathf.Tan(pov.FOV * 0.5f * Mathf.Deg2Rad);
        float newDistance = halfWidth / Mathf.Tan(fov * 0.5f * Mathf.Deg2Rad);

        pov.Position += pov.Orientation * Vector3.forward * (distance - newDistance);
        pov.FOV = fov;
        return pov;
    }
}
