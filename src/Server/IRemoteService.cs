namespace Server
{
	/// <summary>
	/// A service that talks to something outside the game (a server, a platform); registered
	/// with Remote.Services.
	/// </summary>
	public interface IRemoteService
	{
	}
}
