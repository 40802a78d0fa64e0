namespace Engine.Services
{
	/// <summary>
	/// The service that samples the input devices every frame.
	/// </summary>
	public interface IInputService
	{
	}
}
