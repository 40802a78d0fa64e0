/*
 * Sets up shared plugin objects once, the first time MobileManager is used: a persistent
 * container, a Google Play game-services listener and a OneSignal manager, each created only when
 * none already exists. It also sets the alert dialog theme and saves a first-launch timestamp to
 * PlayerPrefs.
 */
using UnityEngine;
using System;
using Prime31;
using ZenriVik;
public class MobileManager {
	static MobileManager(){
		
		//setup plugin container
		GameObject plugins = GameObject.Find("SHARED/PLUGINS");
		
		if(plugins == null){
			plugins = new GameObject("SHARED/PLUGINS");
		}
		// Marks the container's root as persistent so it and the plugin children parented under it
		// survive scene loads.
		UnityEngine.Object.DontDestroyOnLoad(plugins.transform.root.gameObject);
		
		
		IABGooglePlayGameServicesEventListener googlePlayPlugin = FindObjectOfType<IABGooglePlayGameServicesEventListener>();
		if(googlePlayPlugin == null) {
			GameObject plugin = new GameObject("GooglePlayGameServicesEventListener");
			googlePlayPlugin = plugin.AddComponent<IABGooglePlayGameServicesEventListener>();
			
			UnityEngine.Object.DontDestroyOnLoad(plugin);
			plugin.transform.parent = plugins.transform;
		}
		
		
		EtceteraAndroid.setAlertDialogTheme(5);//AlertDialog.THEME_DEVICE_DEFAULT_LIGHT
		
		OneSignalManager oneSignalPlugin = FindObjectOfType<OneSignalManager>();
		if(oneSignalPlugin == null) {
			GameObject oneSignalObject = new GameObject("OneSignalMgr");
			oneSignalPlugin = oneSignalObject.AddComponent<OneSignalManager>();
			
			UnityEngine.Object.DontDestroyOnLoad(oneSignalObject);
			oneSignalObject.transform.parent = plugins.transform;
		}
		
		// Written only when absent, so it keeps the first launch; ToBinary packs the DateTime into
		// a long, stored as a string because PlayerPrefs has no long type.
		if(!PlayerPrefs.HasKey("FirstLaunchTimeStamp")){
			var now = System.DateTime.Now;
			var nowBin = now.ToBinary();
			PlayerPrefs.SetString("FirstLaunchTimeStamp",nowBin+"");
		}
	}
	
	/// <summary>
	/// Returns null when no active object of type T exists, since the as cast yields null.
	/// </summary>
	public static T FindObjectOfType<T>() where T : UnityEngine.Object {
		return UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
	}
}
