using Engine;
using UnityEngine;

/// <summary>
/// Moves the base view by Offset, taken in the view's heading (x to its right, y up, z ahead).
/// </summary>
public class CameraPanModifier : CameraModifier
{
    public Vector3 Offset;

    protected override POV ModifyPOV(CameraBase baseCamera)
    {
        POV pov = baseCamera.POV.Clone();
        pov.Position += Quaternion.Euler(0f, pov.Orientation.eulerAngles.y, 0f) * Offset;
        return pov;
    }
}
