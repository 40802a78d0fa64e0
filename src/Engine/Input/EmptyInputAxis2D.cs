/*
 * Provides a 2D axis that reads zero on X, Y and Value and has a default Axis2DState; sampling
 * does nothing.
 */
namespace Engine.Input
{
	using UnityEngine;

	public class EmptyInputAxis2D : IInputAxis2D   
	{
		private Axis2DState m_emptyState = default(Axis2DState);

		public float X { get { return 0f; } }

		public float Y { get { return 0f; } }

        public Vector2 Value { get { return Constants.Vector2.Zero; } }

		public Axis2DState GetState { get { return m_emptyState; } }

		public void Sample()
		{
		}
	}
}
