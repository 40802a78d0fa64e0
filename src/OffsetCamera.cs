/*
 * Follows another camera's view and adjusts its cloned copy: an optional rotation offset in Euler
 * degrees, an optional position offset in the view's local space, and a FOV offset that is always
 * added. Returns null while the source camera has no view.
 */
using Engine;
using System;
using UnityEngine;

[ExecuteInEditMode]
public class OffsetCamera : CameraBase 
{
	#region fields with accessors

	#endregion
	
	#region Variables
	public CameraBase Camera;
	public PositionOptions Position = new PositionOptions();
	public RotationOptions Rotation = new RotationOptions();
	public float FOVOffset;

	[Serializable]
	public class RotationOptions
	{
		public bool Enabled;
		public Vector3 Offset = Vector3.zero;
	}

	[Serializable]
	public class PositionOptions
	{
		public bool Enabled;
		public Vector3 Offset = Vector3.zero;
	}

	[Serializable]
	public class ScaleOptions
	{
		public bool Enabled;
		public Vector3 Offset = Vector3.one;
	}
	#endregion

	#region Overrides of CameraBase
	protected override POV CalculatePOV()
	{
		// Get camera
		if(Camera == null || Camera.POV == null)
		{
			return null;
		}
		
		POV pov = Camera.POV.Clone();
		if(pov == null)
		{
			return POV.None;
		}

		if(Rotation.Enabled)
		{
			// Rotation is applied first, so the position offset below uses the rotated
			// orientation; with an identity source and a 90-degree yaw offset, an offset of
			// (0,0,1) becomes world +X.
			pov.Orientation = pov.Orientation * Quaternion.Euler(Rotation.Offset);			
		}

		if(Position.Enabled)
		{
			// Apply position offset in local space of POV camera
			pov.Position += pov.Orientation * Position.Offset;
		}
		
		// Apply FOV offset
		pov.FOV += FOVOffset;
		
		return pov;
	}
	#endregion
}
