/*
 * Uses its own transform and a set FOV as its view, and recomputes and applies that view every
 * frame, in the editor as well.
 */
using UnityEngine;

namespace Engine 
{
	[ExecuteInEditMode]
	public class FixedCamera : CameraBase
	{
		public float FOV = 70f;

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

		#region Unity lifecycle
		void Update()
		{
			UpdateCamera();
			UpdateView();
		}
		#endregion
	}
}
