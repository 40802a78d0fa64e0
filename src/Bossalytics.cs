using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The analytics front: events the game raises go to every configured provider. Before it is
/// configured, or with no provider, events are only logged.
/// </summary>
public static class Bossalytics
{
	private static AnalyticsProvider[] s_providers = new AnalyticsProvider[0];

	public static void Configure(AnalyticsProvider[] providers)
	{
		s_providers = providers ?? new AnalyticsProvider[0];
	}

	public static void SendEvent(string eventName, Dictionary<string, string> payload = null)
	{
		var providers = s_providers.Where(p => p != null).ToArray();
		if (providers.Length == 0)
		{
			Debug.Log("Analytics " + Describe(eventName, payload));
			return;
		}

		foreach (var provider in providers)
		{
			provider.SendEvent(eventName, payload);
		}
	}

	/// <summary>
	/// The event as one line: its name, then its payload as key=value pairs.
	/// </summary>
	public static string Describe(string eventName, Dictionary<string, string> payload)
	{
		if (payload == null || payload.Count == 0)
		{
			return eventName;
		}

		return eventName + " {" + string.Join(", ", payload.Select(p => p.Key + "=" + p.Value).ToArray()) + "}";
	}
}
