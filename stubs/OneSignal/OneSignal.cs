// Stand-in for the OneSignal push-notification plugin: no push service here, so no notification ever arrives.
using System.Collections.Generic;
using UnityEngine;

public class OneSignal
{
    public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

    public static void Init(string appId, string googleProjectNumber, NotificationReceived inNotificationDelegate)
    {
        Debug.Log("OneSignal (not available here): no push notifications");
    }

    public static void EnableInAppAlertNotification(bool enable) { }
}
