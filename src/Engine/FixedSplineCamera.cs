/*
 * Builds its view from its own transform's position and rotation with a set FOV; unlike
 * FixedCamera, it declares no Update of its own.
 */
using UnityEngine;

namespace Engine 
{
	[ExecuteInEditMode]
	public class FixedSplineCamera : CameraBase
	{
		#region fields with accessors
		#endregion

		#region Variables
		public float FOV = 70f;
		#endregion

		#region Overridden methods

		protected override POV CalculatePOV()
		{
			POV pov = new POV()
			{
				Position = this.transform.position,
				Orientation = this.transform.rotation,
				FOV = FOV
			};

			return pov;
		}
		#endregion
	}
}
