namespace Engine.Input
{
	using System.Collections.Generic;

	/// <summary>
	/// Mappings from a context's actions to the controls of one kind of device.
	/// </summary>
	public class InputMappings<TDevice> where TDevice : IDevice
	{
		public InputMappings()
		{
		}

		public InputMappings(TDevice device)
		{
			Device = device;
		}

		public TDevice Device { get; private set; }
	}

	/// <summary>
	/// Maps actions to control codes (keys, buttons, axes); an action can also be found by its name.
	/// </summary>
	public class InputMapping<TAction, TCode>
	{
		private Dictionary<TAction, TCode> m_codes = new Dictionary<TAction, TCode>();

		public TCode this[TAction action]
		{
			get { return m_codes[action]; }
		}

		public void Map(TAction action, TCode code)
		{
			m_codes[action] = code;
		}

		public bool Get(string alias, out TCode code)
		{
			foreach (KeyValuePair<TAction, TCode> pair in m_codes)
			{
				if (pair.Key.ToString() == alias)
				{
					code = pair.Value;
					return true;
				}
			}
			code = default(TCode);
			return false;
		}
	}
}
