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

    private static bool InMainMenuTitle(LTGame game)
    {
        return game.GameLogic.StateMachine.CurrentState == GameLogic.States.MainMenu
            && LTGame.MainMenuLogic != null
            && LTGame.MainMenuLogic.StateMachine.CurrentState == MainMenuStates.Title;
    }
}
