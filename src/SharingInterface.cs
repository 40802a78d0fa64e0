/*
 * Forwards text, subject, chooser title and image path to the native share dialog helper.
 */
using UnityEngine;

public class SharingInterface 
{
    public static void ShowShareActivityView(string text, string subject, string chooserText, string pathToImage)
    {
        FileSharer.shareWithNativeShareIntent(text, subject, chooserText, pathToImage);
    }
}
