/*
 * Number formatting for the HUD and the end screens: times in seconds as minutes, seconds and
 * hundredths. A negative time (a split slower or faster than the best) keeps its sign.
 */
using System;
using System.Globalization;

public static class NumberX
{
	/// <summary>"m:ss.ff", e.g. 83.456 s is "1:23.45".</summary>
	public static string ToShortTimeString(float seconds)
	{
		var sign = seconds < 0f ? "-" : string.Empty;
		var time = TimeSpan.FromSeconds(Math.Abs((double)seconds));
		return string.Format(CultureInfo.InvariantCulture, "{0}{1}:{2:00}.{3:00}", sign, (int)time.TotalMinutes, time.Seconds, time.Milliseconds / 10);
	}

	/// <summary>"h:mm:ss.ff", e.g. 83.456 s is "0:01:23.45".</summary>
	public static string ToTimeString(float seconds)
	{
		var sign = seconds < 0f ? "-" : string.Empty;
		var time = TimeSpan.FromSeconds(Math.Abs((double)seconds));
		return string.Format(CultureInfo.InvariantCulture, "{0}{1}:{2:00}:{3:00}.{4:00}", sign, (int)time.TotalHours, time.Minutes, time.Seconds, time.Milliseconds / 10);
	}
}
