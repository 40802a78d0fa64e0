using System;
using System.IO;
using UnityEngine.Internal;
using Xunit;
using ZenriVik;
using ZenriVik.UI;

public class BootTests
{
    [Fact]
    public void TheStartBootsTheGameToTheTitleOfTheMainMenu()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "boot-tests-" + Guid.NewGuid().ToString("N")));
        EngineLoop.Reset();

        var game = Host.Boot.Start();
        for (int frame = 0; frame < 600 && !InMainMenuTitle(game); frame++)
        {
            EngineLoop.Step();
        }

        Assert.Equal(GameLogic.States.MainMenu, game.GameLogic.StateMachine.CurrentState);
        Assert.Equal(MainMenuStates.Title, LTGame.MainMenuLogic.StateMachine.CurrentState);
        Assert.Equal(ZenriVik.SceneManager.MainMenuSceneName, game.SceneManager.PrimaryScene.SceneName);
    }

    [Fact]
    public void LinesFedToTheStartAreTypedIntoTheGamesConsoleAndItsOutputIsPrinted()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "boot-tests-" + Guid.NewGuid().ToString("N")));
        EngineLoop.Reset();
        var printed = new StringWriter();
        var standardOutput = Console.Out;
        Console.SetOut(printed);
        try
        {
            Host.Boot.Start();
            foreach (var line in new[] { "`", "help", "setlocale en", "setlocale", "fly away" })
            {
                Host.Program.Feed(line);
            }
            for (int frame = 0; frame < 20; frame++)
            {
                Host.Program.Step();
            }
        }
        finally
        {
            Console.SetOut(standardOutput);
        }

        Assert.True(Host.Boot.Console.Visible);
        var output = printed.ToString();
        Assert.Contains("console: help" + Environment.NewLine + "console: vanquish", output);
        Assert.Contains("console: triggerepiloguecutscene" + Environment.NewLine + "console: OK." + Environment.NewLine
            + "console: OK." + Environment.NewLine + "console: Invalid parameters." + Environment.NewLine, output);
        Assert.EndsWith("console: Command not recognised." + Environment.NewLine, output);
    }

    private static bool InMainMenuTitle(LTGame game)
    {
        return game.GameLogic.StateMachine.CurrentState == GameLogic.States.MainMenu
            && LTGame.MainMenuLogic != null
            && LTGame.MainMenuLogic.StateMachine.CurrentState == MainMenuStates.Title;
    }
}
