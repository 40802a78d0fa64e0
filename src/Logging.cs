using UnityEngine;

/// <summary>
/// Debug.Log with the tag of the part of the game that logs, e.g. "[STEAM_API] Achievements ready".
/// </summary>
public static class Logging
{
	public static void Log(string message, LogTag tag)
	{
		Debug.Log(Format(message, tag));
	}

	public static void LogWarning(string message, LogTag tag)
	{
		Debug.LogWarning(Format(message, tag));
	}

	public static void LogError(string message, LogTag tag)
	{
		Debug.LogError(Format(message, tag));
	}

	private static string Format(string message, LogTag tag)
	{
		return "[" + tag + "] " + message;
	}
}
