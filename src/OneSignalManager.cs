using UnityEngine;
using System.Collections.Generic;

public class OneSignalManager : MonoBehaviour
{	 
	static string extraMessage;
	
	void Start () {
		// Call this someplace in your games Start or Awake method.
		// {AppId} is the only required field, all others are optional.
		// Note: HandleNotification is called when a notification is opened or one received while you app is in focus. 
		
		extraMessage = null;
		// Convert below's GoogleProjectId to string and place it inbetween ('') if building on IOS.
		// Example: OneSignal.Init("MyAppId", "123456789", HandleNotification); 
		OneSignal.Init("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER", HandleNotification);
		
		OneSignal.EnableInAppAlertNotification(true);
	}
	
	// Called when your app is in focus and a notificaiton/push is received. Returns JSON with notifcations custom fields and users selected button.
	// Called when a notification is opened. If the notification contained action buttons.
	private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive) {
		
		print("GameControllerExample:HandleNotification:message" + message);
		extraMessage = "Notification opened with text: " + message;
		
		if(additionalData != null) {
			if (additionalData.ContainsKey("discount")) {
				extraMessage = (string)additionalData["discount"];
            }
			else if (additionalData.ContainsKey("actionSelected")) {
				extraMessage = "Pressed ButtonId: " + additionalData["actionSelected"];
				
			}
		}
	}
	
	void Update() {}
}
