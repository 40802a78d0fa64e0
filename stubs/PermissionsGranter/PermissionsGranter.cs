// Stand-in for the Android runtime-permissions plugin (PermissionsGranter): not Android, so there is no permission model and nothing to ask.
using System;
using UnityEngine;

public class PermissionsGranter
{
    public static Action<bool> PermissionRequestCallback;

    /// <summary>0: not an Android device.</summary>
    public static int GetAndroidSDKLevel() { return 0; }
    public static bool ArePermissionsGranted(string[] permissions) { return true; }
    public static bool ShouldShowPermissionRationale(string permission) { return false; }
    public static void GrantPermissions(string[] permissions) { Debug.Log("Android permission dialog (not shown here)"); }
    public static void GoToSettings() { Debug.Log("Android app settings (not shown here)"); }
}
