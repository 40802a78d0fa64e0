/*
 * Combines two one-dimensional axes into a 2D axis. Sample copies the horizontal axis's Value into
 * x and the vertical axis's Value into y.
 */
using Engine;
using UnityEngine;

namespace Engine.Input
{
	class Axis2DCombined : InputMechanism, IInputAxis2D
	{
		#region Fields ---------------------------------------------

		private IInputAxis m_horizontal;
		private IInputAxis m_vertical;
		private Axis2DState m_currentState;

		#endregion // Fields ------------------------------------

		public Axis2DCombined( IInputAxis horizontal, IInputAxis vertical )
		{
			m_horizontal = horizontal;
			m_vertical = vertical;
		}

		/// <summary>
		/// X, Y and Value read the stored state without sampling, so they keep old values until
		/// Sample runs again.
		/// </summary>
		public float X
		{
			get { return Value.x; }
		}

		public float Y
		{
			get { return Value.y; }
		}

		public Vector2 Value
		{
			get { return m_currentState.Value; }
		}

		public Axis2DState GetState
		{
			get { return m_currentState; }
		}

		public override void Sample()
		{
			base.Sample();

			m_currentState.Value.x = m_horizontal.Value;
			m_currentState.Value.y = m_vertical.Value;
		}
	}
}
