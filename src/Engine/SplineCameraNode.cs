/*
 * Ties a spline control point to a camera. On each update, the node takes the wrapped camera's
 * view and moves its spline segment's transform to that position and rotation, so the control
 * point follows the camera. Awake throws if no camera is assigned or no segment can be found.
 */
using UnityEngine;
using Engine;

namespace Engine 
{
	[ExecuteInEditMode]
	public class SplineCameraNode : CameraBase 
	{
		#region fields with accessors
		#endregion

		#region Variables
		[SerializeField] CurvySplineSegment _segment;
		public CameraBase Camera;
		#endregion

		#region Unity lifecycle
		void Awake()
		{
			if(Camera == null)
			{
				throw new System.Exception("Missing camera associated with spline camera node.");
			}
		
			if(_segment == null)
			{
				// Falls back to a segment on the same GameObject when none is assigned.
				_segment = GetComponent<CurvySplineSegment>();
			}
			
			if(_segment == null)
			{
				throw new System.Exception("Missing spline segment associated with spline camera node.");
			}
		}
		#endregion

		#region Overrides of CameraBase
		protected override POV CalculatePOV()
		{
			return (Camera != null) ? Camera.POV : null;
		}
		
		protected override void OnUpdate()
		{
			base.OnUpdate();
			
			if(_segment != null && POV != null)
			{
				_segment.transform.position = POV.Position;
				// A 90-degree turn about X is added to the camera's rotation before it is written
				// to the segment.
				_segment.transform.rotation = POV.Orientation * Quaternion.Euler(new Vector3(90f, 0f, 0f));
			}
		}
		#endregion
	}
}
