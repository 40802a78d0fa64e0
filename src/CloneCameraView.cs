/*
 * Each LateUpdate copies the position, rotation, field of view and projection settings from Source
 * to Target. Because this runs after the Update calls, Target shows where Source ended up that
 * frame.
 */
using UnityEngine;

public class CloneCameraView : MonoBehaviour 
{
	#region fields with accessors
	#endregion

	#region Variables
	public Camera Source;
	public Camera Target;
	#endregion

	#region Unity lifecycle
	void LateUpdate()
	{
		if(Source != null && Target != null)
		{
			Target.transform.position = Source.transform.position;
			Target.transform.rotation = Source.transform.rotation;
			Target.fieldOfView = Source.fieldOfView;
			Target.orthographic = Source.orthographic;
			Target.orthographicSize = Source.orthographicSize;
		}
	}
	#endregion
}
