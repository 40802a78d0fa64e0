/*
 * Login states of a telnet client, from not logged to logged in.
 */
namespace TelnetServer
{
	public enum EClientState
	{
		NotLogged,
		Logging,
		LoggedIn
	}
}
