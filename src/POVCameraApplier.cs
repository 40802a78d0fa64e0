/*
 * Writes a POV's position, orientation and field of view onto a Unity camera; nothing happens if
 * either the camera or the view is null.
 */
using UnityEngine;
using Engine;

public class POVCameraApplier : MonoBehaviour 
{
	#region fields with accessors
	#endregion

	#region Variables
	public Camera UnityCamera;
	#endregion

	#region Public methods
	public void Apply(POV pov)
	{
		if(UnityCamera != null && pov != null)
		{
			UnityCamera.transform.position = pov.Position;
			UnityCamera.transform.rotation = pov.Orientation;
			UnityCamera.fieldOfView = pov.FOV;
		}
	}
	#endregion
}
