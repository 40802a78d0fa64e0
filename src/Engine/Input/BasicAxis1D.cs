/*
 * Holds a one-dimensional axis value that callers assign directly; Sample leaves it unchanged.
 */
namespace Engine.Input
{
	using UnityEngine;

	public class BasicAxis1D : IInputAxis
	{
		public float Value { get; set; }

		public void Sample()
		{
		}
	}
}
