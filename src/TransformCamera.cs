/*
 * Camera whose point of view mirrors a transform. Setting a POV writes position and rotation into
 * the transform and copies the FOV, and CalculatePOV reads them back, so moving the transform
 * moves the camera.
 */
using UnityEngine;
using Engine;

public class TransformCamera : CameraBase
{
    [SerializeField]
    private Transform _transform;
    public float Fov = 60;

    private void Awake()
    {
        // Falls back to this object's own transform when no transform is assigned.
        if (_transform == null)
        {
            _transform = gameObject.transform;
        }
    }

    protected override void OnPOVSet(POV pov)
    {
        base.OnPOVSet(pov);
        
        _transform.position = pov.Position;
        _transform.rotation = pov.Orientation;
        Fov = pov.FOV;
    }

    protected override POV CalculatePOV()
    {
        return new POV(_transform.position, _transform.rotation, Fov);
    }
}
