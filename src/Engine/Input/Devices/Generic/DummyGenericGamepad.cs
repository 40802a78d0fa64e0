using System;
using Engine.Input.Devices;
using Engine.Input.Devices.Mechanisms;

namespace Engine.Input.Devices.Generic
{
	/// Declares a dummy Generic Gamepad input device to guarantee non-null instance. Use this for UX.
	/// 
	/// <remarks>
	/// Neither attempts to attach nor poll on device information. Dummy state always reads false and zeroed. 
	/// </remarks>
	public class DummyGenericGamepad : InputDevice, IGenericConsoleGamepad
	{
		private Engine.Input.Devices.Mechanisms.Button m_dummyButton = new Engine.Input.Devices.Mechanisms.Button();
		private EmptyInputAxis m_dummyAxis1D = new EmptyInputAxis();
		private EmptyInputAxis2D m_dummyAxis2D = new EmptyInputAxis2D();
		
		public bool AnyButton(Predicate<IInputButton> query)
		{
			return false;
		}

		public IInputButton Button(Buttons button)
		{
			return m_dummyButton;
		}

		public IInputAxis Axis1D(Axis1D axis)
		{
			return m_dummyAxis1D;
		}

		public IInputAxis2D Axis2D(Axis2D axis)
		{
			return m_dummyAxis2D;
		}

		public bool IsConnected
		{
			get { return false; }
		}
	}
}
