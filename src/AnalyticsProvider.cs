using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A destination of analytics events, placed in the scene with its configuration. Here the
/// destination is the log: each event is written as one line.
/// </summary>
public class AnalyticsProvider : MonoBehaviour
{
	[SerializeField]
	private AnalyticsConfig _config;

	public AnalyticsConfig Config
	{
		get { return _config; }
		set { _config = value; }
	}

	public virtual void SendEvent(string eventName, Dictionary<string, string> payload)
	{
		string game = _config != null ? _config.CyletraGameId : string.Empty;
		Debug.Log("Analytics [" + game + "] " + Bossalytics.Describe(eventName, payload));
	}
}
