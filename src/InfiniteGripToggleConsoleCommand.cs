/*
 * Console command that toggles the static infinite-grip flag, which starts off, and replies
 * whether it is now on or off.
 */
using ZenriVik;
using UnityEngine;

public class InfiniteGripToggleConsoleCommand : ConsoleCommand
{
    public static bool IsInInfiniteGripMode = false;

    protected override Output Process(CommandParameters parameters)
    {
        IsInInfiniteGripMode = !IsInInfiniteGripMode;

        return new Output(true, "Infinite Grip is " + (IsInInfiniteGripMode ? "on" : "off"));
    }
}
