namespace Engine.Input
{
	using UnityEngine;

	/// <summary>
	/// The sampled state of a button.
	/// </summary>
	public struct ButtonState
	{
		public bool IsPressed;
	}

	/// <summary>
	/// The sampled state of a one-dimensional axis.
	/// </summary>
	public struct AxisState
	{
		public float Value;
	}

	/// <summary>
	/// The sampled state of a two-dimensional axis.
	/// </summary>
	public struct Axis2DState
	{
		public Vector2 Value;
	}
}
