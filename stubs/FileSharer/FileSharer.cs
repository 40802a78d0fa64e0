// Stand-in for the native file-sharing plugin (FileSharer): the app's files folder is the persistent data folder; the share sheet only logs.
using UnityEngine;

public class FileSharer
{
    public static string getAppFilesDir() { return Application.persistentDataPath; }

    public static void shareWithNativeShareIntent(string text, string subject, string chooserText, string pathToImage)
    {
        Debug.Log("Native share sheet (not shown here): " + subject + " " + pathToImage);
    }
}
