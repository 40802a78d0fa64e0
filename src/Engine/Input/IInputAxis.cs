namespace Engine.Input
{
	using UnityEngine;

	/// <summary>
	/// A one-dimensional control, e.g. a stick's horizontal travel or a trigger.
	/// </summary>
	public interface IInputAxis : IInputMechanism
	{
		float Value { get; }
	}

	/// <summary>
	/// A two-dimensional control, e.g. a stick or a d-pad.
	/// </summary>
	public interface IInputAxis2D : IInputMechanism
	{
		float X { get; }
		float Y { get; }
		Vector2 Value { get; }
	}
}
