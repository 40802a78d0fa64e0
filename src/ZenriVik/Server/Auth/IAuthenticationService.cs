using System;
using Server;

namespace ZenriVik.Server.Auth
{
	/// <summary>
	/// Proves who the user is to the game's server: a ticket, handed over as hex.
	/// </summary>
	public interface IAuthenticationService : IRemoteService
	{
		bool isValidUser();

		void getToken(Action<string> OnResponse, Action failed = null);

		string getHexTicket();

		void cancelTicket();
	}
}
