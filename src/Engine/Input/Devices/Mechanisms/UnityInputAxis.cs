namespace Engine.Input.Devices.Mechanisms
{
	/// <summary>
	/// An axis of Unity's input manager, read by its name once a sample.
	/// </summary>
	public class UnityInputAxis : IInputAxis, IInputMechanism
	{
		private string m_axisName;
		private AxisState m_currentState;

		public UnityInputAxis(string axisName)
		{
			m_axisName = axisName;
		}

		public float Value
		{
			get { return m_currentState.Value; }
		}

		public AxisState GetState
		{
			get { return m_currentState; }
		}

		public void Sample()
		{
			m_currentState.Value = UnityEngine.Input.GetAxis(m_axisName);
		}
	}
}
