using Engine;
using UnityEngine;

/// <summary>
/// Replaces the base view with OverrideCamera's by Contribution (0: the base view, 1: the override's), e.g. the
/// level's intro view that hands over to the play camera.
/// </summary>
public class OverrideCameraModifier : CameraModifier
{
    public CameraBase OverrideCamera;
    [Range(0f, 1f)]
    public float Contribution;

    protected override POV ModifyPOV(CameraBase baseCamera)
    {
        POV pov = baseCamera.POV.Clone();
        float contribution = Mathf.Clamp01(Contribution);
        if (OverrideCamera == null || contribution <= 0f)
        {
            return pov;
        }
        OverrideCamera.UpdateCamera();
        OverrideCamera.UpdateView();
        return OverrideCamera.POV != null ? POV.Blend(pov, OverrideCamera.POV, contribution) : pov;
    }
}
