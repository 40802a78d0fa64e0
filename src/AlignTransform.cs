/*
 * Keeps this object's transform aligned to TargetTM in LateUpdate, in edit mode too. Rotation,
 * position and scale are each copied only when their options group is enabled. Position uses an
 * offset expressed in the target's rotated frame. Scale is the target's local scale multiplied by
 * Offset on each axis.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AlignTransform : MonoBehaviour
{
	[System.Serializable]
	public class RotationOptions
	{
		public bool Enabled = false;
		public Vector3 Offset = Vector3.zero;
	}

	[System.Serializable]
	public class PositionOptions
	{
		public bool Enabled = false;
		public Vector3 Offset = Vector3.zero;
		public Vector3 Axis = Vector3.one;
	}

	[System.Serializable]
	public class ScaleOptions
	{
		public bool Enabled = false;
		public Vector3 Offset = Vector3.one;
	}

	public Transform TargetTM;
	public PositionOptions Position = new PositionOptions();
	public RotationOptions Rotation = new RotationOptions();
	public ScaleOptions Scale = new ScaleOptions();
	private Vector3 _positionOffset = Vector3.zero;

	protected virtual void LateUpdate() 
	{
		if( TargetTM == null )
			return;

		if( Rotation.Enabled )
			transform.rotation = TargetTM.rotation * Quaternion.Euler( Rotation.Offset );

		if( Position.Enabled ) 
		{
			// _positionOffset is only overwritten on axes whose Axis component is positive. For
			// example, Axis (1,0,1) with Offset (2,5,3) gives (2,0,3). An axis switched off later
			// keeps its last value rather than returning to zero.
			if( Position.Axis.x > 0 )
				_positionOffset.x = Position.Offset.x;

			if( Position.Axis.y > 0 )
				_positionOffset.y = Position.Offset.y;

			if( Position.Axis.z > 0 )
				_positionOffset.z = Position.Offset.z;

			transform.position = TargetTM.position + TargetTM.rotation * _positionOffset;
		}

		if( Scale.Enabled )
			transform.localScale = Vector3.Scale( TargetTM.localScale, Scale.Offset );
	}
}
