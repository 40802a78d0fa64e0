/*
 * Console command that toggles the HUD canvas given at construction, hiding or restoring the whole
 * HUD on each call.
 */
using ZenriVik;
using UnityEngine;

public class FilmModeConsoleCommand : ConsoleCommand
{
    private readonly Canvas _hudCanvas;
    public FilmModeConsoleCommand(Canvas hudCanvas)
    {
        _hudCanvas = hudCanvas;
    }

    protected override Output Process(CommandParameters parameters)
    {
        _hudCanvas.enabled = !_hudCanvas.enabled;

        return new Output(true);
    }
}
