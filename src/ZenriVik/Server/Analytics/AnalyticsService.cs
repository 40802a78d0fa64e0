/*
 * Keeps a per-network count of shares, starting at zero with each instance and only ever
 * incremented, and sends every new running total as a "share-count" event whose network name and
 * count are both strings.
 */
using System.Collections.Generic;
using Server;

namespace ZenriVik.Server.Analytics
{
	/// <summary>
	/// Counts what the player shares and reports it as analytics events.
	/// </summary>
	public class AnalyticsService : IRemoteService
	{
		public int TwitterShares { get; private set; }
		public int FacebookShares { get; private set; }

		public void countTwitterShare()
		{
			TwitterShares++;
			Bossalytics.SendEvent("share-count", new Dictionary<string, string> { { "network", "twitter" }, { "count", TwitterShares.ToString() } });
		}

		public void countFacebookShare()
		{
			FacebookShares++;
			Bossalytics.SendEvent("share-count", new Dictionary<string, string> { { "network", "facebook" }, { "count", FacebookShares.ToString() } });
		}
	}
}
