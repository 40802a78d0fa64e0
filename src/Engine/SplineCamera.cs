/*
 * Places a camera on a spline at a normalized Time between 0 and 1. When both the first and last
 * visible control points carry a CameraBase with a view, the orientation slerps between those two
 * views and the FOV lerps between them. Otherwise the orientation follows the spline's up vector
 * at t, and the FOV falls back to 45 degrees. The position offset is applied in the local space of
 * the resulting orientation.
 */
using UnityEngine;
using Engine;

namespace Engine 
{
	[ExecuteInEditMode]
	public class SplineCamera : CameraBase
	{
		#region fields with accessors
		#endregion

		#region Variables
		[Range(0, 1)] public float Time;
		[SerializeField] CurvySpline _pathSpline;
		[SerializeField] Vector3 _positionOffset = Vector3.zero;
		#endregion
	
		#region Public methods
		public POV GetPOVAtT(float t)
		{
			POV pov = new POV();
			CurvySplineSegment fromCameraNode = _pathSpline.FirstVisibleControlPoint;
			CameraBase fromCamera = fromCameraNode ? fromCameraNode.GetComponent<CameraBase>() : null;
			
			CurvySplineSegment toCameraNode = _pathSpline.LastVisibleControlPoint;
			CameraBase toCamera = toCameraNode ? toCameraNode.GetComponent<CameraBase>() : null;
			
			Quaternion orientation = Quaternion.identity;
			// Both end cameras need a view; if either one lacks it, the spline itself supplies the
			// direction.
			if(fromCamera != null && fromCamera.POV != null && toCamera != null && toCamera.POV != null)
			{
				orientation = Quaternion.Slerp(fromCamera.POV.Orientation, toCamera.POV.Orientation, t);
			}
			else
			{
				Vector3 look = _pathSpline.GetOrientationUpFast(t);
				// A zero vector has no look rotation, so a zero up vector falls back to world
				// forward.
				orientation = (look != Vector3.zero) ? Quaternion.LookRotation(look) : Quaternion.LookRotation(Vector3.forward);
			}

			// For example, an offset of (0,0,-2) with an identity orientation puts the camera 2
			// units behind the spline point along world -Z.
			pov.Position = _pathSpline.Interpolate(t) + (orientation * _positionOffset);
			pov.Orientation = orientation;
			pov.FOV = GetFieldOfViewAtT(t);
						
			return pov;
		}
		
		public float GetFieldOfViewAtT(float t)
		{
			try
			{			
				CurvySplineSegment fromCameraNode = _pathSpline.FirstVisibleControlPoint;
				CurvySplineSegment toCameraNode = _pathSpline.LastVisibleControlPoint;
				float fov = 45f;
				
				// The end cameras are read only in play mode, so in the editor the FOV stays at
				// 45; a missing end camera contributes the FOV of POV.None.
				if(fromCameraNode != null && toCameraNode != null && Application.isPlaying)
				{
					CameraBase fromCamera = fromCameraNode.GetComponent<CameraBase> ();
					CameraBase toCamera = toCameraNode.GetComponent<CameraBase> ();
					
					POV fromPOV = (fromCamera != null) ? fromCamera.POV : Engine.POV.None;
					POV toPOV = (toCamera != null) ? toCamera.POV : Engine.POV.None;
					fov = Mathf.Lerp (fromPOV.FOV, toPOV.FOV, t);
				}
				
				return fov;
			}
			catch(System.Exception e)
			{
				// Any exception is logged, and the method falls through to return 45 so the caller
				// still gets a FOV.
				Debug.LogException(e);	
			}
			
			return 45f;
		}
		#endregion

		#region Accessors
		public CameraBase First
		{
			get
			{
				// Returns the CameraBase on the spline's first visible control point, or null if
				// that point carries none.
				CurvySplineSegment fromCameraNode = _pathSpline.FirstVisibleControlPoint;
				CameraBase fromCamera = fromCameraNode.GetComponent<CameraBase>();
				return fromCamera;
			}
		}

		public CameraBase Last
		{
			get
			{
				CurvySplineSegment toCameraNode = _pathSpline.LastVisibleControlPoint;
				CameraBase toCamera = toCameraNode.GetComponent<CameraBase>();
				return toCamera;
			}
		}
		#endregion

		#region Overrides of CameraBase
		protected override POV CalculatePOV()
		{
			return GetPOVAtT(Time);
		}
		#endregion
	}
}
