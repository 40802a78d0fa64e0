/*
 * Console command resetting all Steam user stats and achievements, succeeding when Steamworks
 * reports success.
 */
using Steamworks;

public class ResetSteamStatsAndAchievementsCommand : ConsoleCommand
{
    protected override Output Process(CommandParameters parameters)
    {
        return new Output(SteamUserStats.ResetAllStats(true));
    }
}
