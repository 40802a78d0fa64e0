// Stand-in for Unity's Google Play OBB downloader plugin: not running on Android, so there is no expansion file to fetch.
using UnityEngine;

public class GooglePlayDownloader
{
    public static bool RunningOnAndroid() { return Application.platform == RuntimePlatform.Android; }
    public static string GetExpansionFilePath() { return null; }
    public static string GetMainOBBPath(string expansionFilePath) { return null; }
    public static string GetPatchOBBPath(string expansionFilePath) { return null; }
    public static void FetchOBB() { Debug.Log("OBB download (not available here)"); }
}
