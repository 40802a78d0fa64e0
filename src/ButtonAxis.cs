/*
 * Turns two buttons into one axis that reads -1, 0 or +1. The sign flips when Invert is set.
 */
using Engine;
using Engine.Input;
using UnityEngine;

public class ButtonAxis : InputMechanism, IInputAxis
{
	#region Fields ---------------------------------------------

	private IInputButton m_negative;
	private IInputButton m_positive;
	private AxisState m_currentState;

	#endregion // Fields ------------------------------------

	public ButtonAxis( IInputButton negative, IInputButton positive, bool invert = false )
	{
		m_negative = negative;
		m_positive = positive;

		Invert = invert;
	}

	public bool Invert
	{
		get;
		set;
	}

	public AxisState GetState
	{
		get { return m_currentState; }
	}

	/// <summary>
	/// Reading Value samples the buttons again first. GetState returns the last sampled state as it
	/// was.
	/// </summary>
	public float Value
	{
		get
		{
			Sample();

			return m_currentState.Value;
		}
	}

	public override void Sample()
	{
		// Positive pressed alone gives +1 and negative alone gives -1. Both or neither gives 0,
		// and Invert negates the result.
		m_currentState.Value = ( Invert? -1.0f : +1.0f ) * ( ( m_positive.IsPressed? 1.0f : 0.0f ) - ( m_negative.IsPressed? 1.0f : 0.0f ) );
	}
}
