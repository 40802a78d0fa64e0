/*
 * One hit of CollisionSensor.AxialRaycastAll: the collider, the point and normal hit, and the signed
 * distance from the probed position along the ray.
 */
using UnityEngine;

public class RadialRayHitInfo
{
	public Collider collider;
	public Vector3 point;
	public Vector3 normal;
	public float distance;
}
