namespace Engine.Input
{
	/// <summary>
	/// An input device (keyboard, mouse, pad...). Sampled once a frame by the InputService.
	/// </summary>
	public interface IDevice
	{
		bool IsConnected { get; }

		void Sample();
	}
}
