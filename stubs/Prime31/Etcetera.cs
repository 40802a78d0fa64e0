// Stand-in for Prime31's Etcetera plugin (EtceteraAndroid, EtceteraAndroidManager): native dialogs, review prompts and sharing only log; no button is ever pressed.
using System;
#pragma warning disable CS0067 // events that never fire here
using UnityEngine;

namespace Prime31
{
    public static class EtceteraAndroidManager
    {
        public static event Action<string> alertButtonClickedEvent;
        public static event Action alertCancelledEvent;

    }

    public static class EtceteraAndroid
    {
        public static void setAlertDialogTheme(int theme) { }

        public static void showAlert(string title, string message, string positiveButton)
        {
            Debug.Log("Android alert (not shown here): " + title + ": " + message + " [" + positiveButton + "]");
        }

        public static void showAlert(string title, string message, string positiveButton, string negativeButton)
        {
            Debug.Log("Android alert (not shown here): " + title + ": " + message + " [" + positiveButton + "] [" + negativeButton + "]");
        }

        public static void askForReviewSetButtonTitles(string remindMeLaterTitle, string dontAskAgainTitle, string rateItTitle) { }

        public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore = false)
        {
            Debug.Log("Android review prompt (not shown here): " + title);
        }

        public static void shareWithNativeShareIntent(string text, string subject, string chooserText, string fullPathToImage = null)
        {
            Debug.Log("Android share sheet (not shown here): " + subject + " " + fullPathToImage);
        }
    }
}
