/*
 * On Awake, collects every AnalyticsProvider in the scene, registers a new AnalyticsService with
 * the remote services and configures Bossalytics with those providers.
 */
using ZenriVik.Server.Analytics;
using UnityEngine;

public class AnalyticsInit : MonoBehaviour
{
	private static AnalyticsService _analyticsService;

	void Awake()
	{
		{
			var providersInScene = FindObjectsOfType (typeof(AnalyticsProvider)) as AnalyticsProvider[];
			
			_analyticsService = new AnalyticsService();
			Server.Remote.Services.Register<AnalyticsService>(_analyticsService);
			Bossalytics.Configure(providersInScene);
		}
	}
}
