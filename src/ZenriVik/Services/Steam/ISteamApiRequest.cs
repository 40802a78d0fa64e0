using System;

namespace ZenriVik.Services.Steam
{
	/// <summary>
	/// One call to the Steam API whose answer comes later through a Steam callback.
	/// </summary>
	public interface ISteamApiRequest
	{
		event Action Completed;

		void Deploy();
	}
}
