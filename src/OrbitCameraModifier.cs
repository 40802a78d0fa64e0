/*
 * Recomputes the base camera's position on a circle around the third-person camera's focal point.
 * The direction from the focal point to the current position is yawed by DeltaYawAngle, and the
 * camera is placed at the ideal distance along it. The FOV comes from this modifier's own POV.
 */
using UnityEngine;
using Engine;
using Engine.Cameras;

public class OrbitCameraModifier : CameraModifier
{
	#region fields with accessors
	#endregion

	#region Variables
	public ThirdPersonCamera _camera;
	public float DeltaYawAngle;
	#endregion

	#region Overridden methods
	protected override POV ModifyPOV(CameraBase baseCamera)
	{
		Vector3 focalPoint = _camera.GetFocalPoint();
		Vector3 focalPointToPosition = baseCamera.POV.Position - focalPoint;
		Quaternion difference = Quaternion.AngleAxis(DeltaYawAngle, Constants.Vector3.Up) * Quaternion.LookRotation(focalPointToPosition.normalized, Constants.Vector3.Up);
		Vector3 positionOffset = focalPoint + difference * (Vector3.forward * _camera.GetIdealDistance());

		return new POV(positionOffset, difference.Invert(), POV.FOV);
	}
	#endregion
}
