/*
 * Forwards share text, subject, chooser title and image path unchanged to EtceteraAndroid's native
 * Android share intent.
 */
using UnityEngine;

namespace Prime31
{
	public class SharingBinding
	{
		public static void shareItems( string text, string subject, string chooserText, string pathToImage )
		{
			EtceteraAndroid.shareWithNativeShareIntent( text, subject, chooserText, pathToImage );
		}
	}
}
