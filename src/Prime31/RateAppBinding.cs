/*
 * Forwards a review-prompt request to EtceteraAndroid only when running on Android: it first sets
 * the button titles, then sends the launch and timing thresholds. On other platforms the call does
 * nothing.
 */
using UnityEngine;

namespace Prime31
{
	public class RateAppBinding
	{
		public static void askForReview( int launchCount, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, string yesString, string remindLaterString, string stopAskingString, bool isAmazonStore )
		{
			if( Application.platform == RuntimePlatform.Android )
			{
				EtceteraAndroid.askForReviewSetButtonTitles( remindLaterString, stopAskingString, yesString );
				EtceteraAndroid.askForReview( launchCount, hoursUntilFirstPrompt, hoursBetweenPrompts, title, message, isAmazonStore );
			}
		}
	}
}
