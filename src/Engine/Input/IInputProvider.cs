namespace Engine.Input
{
	/// <summary>
	/// Hands input devices to the input contexts.
	/// </summary>
	public interface IInputProvider
	{
		bool GetDevice<T>(out T device) where T : IDevice;

		T Device<T>() where T : IDevice;
	}
}
