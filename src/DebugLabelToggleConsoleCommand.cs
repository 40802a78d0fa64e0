/*
 * Console command that flips the enabled state of the UI Text given to its constructor, so each
 * call alternates showing and hiding it.
 */
using ZenriVik;
using UnityEngine;
using UnityEngine.UI;

public class DebugLabelToggleConsoleCommand : ConsoleCommand
{
    private readonly Text _debugText;
    public DebugLabelToggleConsoleCommand(Text debugText)
    {
        _debugText = debugText;
    }

    protected override Output Process(CommandParameters parameters)
    {
        _debugText.enabled = !_debugText.enabled;

        return new Output(true);
    }
}
