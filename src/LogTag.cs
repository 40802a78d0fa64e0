/// <summary>
/// The part of the game a log line comes from; written in front of the line.
/// </summary>
public enum LogTag
{
	STEAM_API,
}
