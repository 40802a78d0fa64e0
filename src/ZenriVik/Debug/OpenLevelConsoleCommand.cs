/*
 * Console command that loads a level by venue name, with an optional game mode that defaults to
 * Story. Both strings are parsed into enums, ignoring case, and a StartLevelSignal is sent to the
 * game logic.
 */
using System;

namespace ZenriVik.Debug
{
  class OpenLevelConsoleCommand : ConsoleCommand
  {
    public OpenLevelConsoleCommand()
        : base()
    {
      DefineArg<string>(0, "levelName", true);
      DefineArg<string>(1, "gameMode", false);
    }

    protected override Output Process(CommandParameters parameters)
    {
      string levelName = parameters["levelName"].ValueAs<string>();
      string gameMode = parameters.TryGet("gameMode", LTGameMode.Story.ToString());

      try
      {
        LTVenue venue = (LTVenue)Enum.Parse(typeof(LTVenue), levelName, true);
        LTGameMode mode = (LTGameMode)Enum.Parse(typeof(LTGameMode), gameMode, true);

        LTGame.Instance.GameLogic.SendSignal(new StartLevelSignal(venue, mode));
        // Success means only that the signal was sent, not that the level finished loading.
        return Output.SucceedFormatted("Attempted to load level {0}", levelName);
      }
      catch
      {
        // Catches any exception, including an unknown venue or mode name and a missing LTGame
        // instance. The message names only the level.
        return Output.Fail(string.Format("Failed to load level {0}", levelName));
      }
    }
  }
}
