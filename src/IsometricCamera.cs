/*
 * An orbit camera whose tilt, the x Euler angle, is forced back to TiltAngle after the base start
 * and after every base update, so orbiting cannot change the tilt.
 */
using UnityEngine;

public class IsometricCamera : OrbitCamera 
{
	#region fields with accessors
	#endregion

	#region Variables
	public float TiltAngle = 53.130104f;
	#endregion

	#region Overrides of Camera
	protected override void  OnStart ()
	{
		base.OnStart();
		m_orientationEA.x = TiltAngle;
	}
	#endregion

	#region Overrides of OrbitCamera
	protected override void OnUpdate()
	{
		base.OnUpdate();
		m_orientationEA.x = TiltAngle;
	}
	#endregion
}
