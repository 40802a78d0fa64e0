using Engine;
using Engine.Cameras;
using UnityEngine;

/// <summary>
/// Keeps the base view out of walls: casts a sphere from the focal point back to the camera and, when it hits,
/// pulls the camera in to MinSurfaceDistance short of the hit. Distance is the camera's distance from the focal
/// point after that. Switched by IsActive (trigger volumes do).
/// </summary>
public class OrbitCameraCollision : CameraModifier
{
    public ThirdPersonCamera FocalCamera;
    public float Radius = 0.5f;
    public float MinSurfaceDistance = 0.5f;
    public LayerMask CollisionMask = -1;

    public float Distance { get; private set; }

    protected override POV ModifyPOV(CameraBase baseCamera)
    {
        POV pov = baseCamera.POV.Clone();
        Vector3 focalPoint = FocalCamera != null ? FocalCamera.GetFocalPoint() : pov.Position;
        Vector3 back = pov.Position - focalPoint;
        float range = back.magnitude;
        Distance = range;
        if (range <= 0f)
        {
            return pov;
        }

        RaycastHit hit;
        if (Physics.SphereCast(new Ray(focalPoint, back / range), Radius, out hit, range, CollisionMask))
        {
            Distance = Mathf.Max(0f, hit.distance - MinSurfaceDistance);
            pov.Position = focalPoint + back / range * Distance;
        }
        return pov;
    }
}
