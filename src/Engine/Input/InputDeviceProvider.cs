namespace Engine.Input
{
	using System.Collections.Generic;

	/// <summary>
	/// An input provider for one control scheme: hands out the devices allocated to it, and for a
	/// kind of device it was given none of, the machine's own device of that kind (InputDevices).
	/// A device is found by its type, so asking for an interface or a device class both work.
	/// </summary>
	public class InputDeviceProvider : IInputProvider
	{
		private List<IDevice> m_devices = new List<IDevice>();

		public InputDeviceProvider()
		{
		}

		public ControlSchemes ControlScheme { get; set; }

		public void AllocateDevice<T>(T device) where T : IDevice
		{
			if (device != null && !m_devices.Contains(device))
			{
				m_devices.Add(device);
			}
		}

		public bool GetDevice<T>(out T device) where T : IDevice
		{
			return Find(m_devices, out device) || Find(InputDevices.All, out device);
		}

		public T Device<T>() where T : IDevice
		{
			T device;
			GetDevice(out device);
			return device;
		}

		private static bool Find<T>(IEnumerable<IDevice> devices, out T device) where T : IDevice
		{
			foreach (IDevice each in devices)
			{
				if (each is T)
				{
					device = (T)each;
					return true;
				}
			}
			device = default(T);
			return false;
		}
	}
}
