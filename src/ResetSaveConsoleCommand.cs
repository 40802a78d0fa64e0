/*
 * Console command that resets the save, with flags to reset both time and game progress, and
 * always reports success.
 */
using UnityEngine;

public class ResetSaveConsoleCommand : ConsoleCommand
{
  public ResetSaveConsoleCommand() : base()
  {

  }

  protected override Output Process(CommandParameters parameters)
  {
    LTProgress.ResetSave(resetLocal: true, resetCloud: true);

    return new Output(true);
  }
}
