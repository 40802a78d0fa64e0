/*
 * Console command that flips a static god-mode flag other code can read, and reports the new
 * state.
 */
using ZenriVik;
using UnityEngine;

public class GodModeConsoleCommand : ConsoleCommand
{
    public static bool IsInGodMode = false;

    protected override Output Process(CommandParameters parameters)
    {
        IsInGodMode = !IsInGodMode;

        return new Output(true, "God Mode is " + (IsInGodMode ? "on" : "off"));
    }
}
