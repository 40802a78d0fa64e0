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

    [Fact]
    public void AStoryLevelOpenedAndToastedFromTheConsoleEndsGradedAndIsSaved()
    {
        var saveFolder = Path.Combine(Path.GetTempPath(), "boot-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saveFolder);
        EngineLoop.Reset();
        var game = Host.Boot.Start();
        Host.Program.Feed("`");
        StepUntil(() => Host.Boot.Console.Visible && LTGame.MainMenuLogic != null
            && LTGame.MainMenuLogic.StateMachine.CurrentState == MainMenuStates.Community);
        // The menu's level select (the calendar), which the game reaches from its mode select screen.
        LTGame.MainMenuLogic.StateMachine.Goto(MainMenuStates.LevelSelect);

        Host.Program.Feed("openlevel Kitchen Story");
        StepUntil(() => game.GameLogic.StateMachine.CurrentState == GameLogic.States.GamePlay);
        Assert.Equal(GameLogic.States.GamePlay, game.GameLogic.StateMachine.CurrentState);
        Host.Program.Feed("setcoverage 100");
        StepUntil(() => game.GameLogic.StateMachine.CurrentState == GameLogic.States.GameEnd);

        Assert.Equal(GameLogic.States.GameEnd, game.GameLogic.StateMachine.CurrentState);
        Assert.True(File.Exists(Path.Combine(saveFolder, "save.dat")));
        LTProgress.Load();
        Assert.True(LTProgress.HasLevelBeenCleared(LTVenue.Kitchen, LTGameMode.Story));
        // Quick and edible, but a coverage of 100 spread over the sixteen sections burns each: no toast quality criterion.
        Assert.Equal(EGrades.A, LTProgress.GetBestGradeForLevel(LTVenue.Kitchen, LTGameMode.Story));
    }

    [Fact]
    public void KeysTypedIntoTheStartWalkTheMainMenuFromTheTitleToTheCalendarAndIntoALevel()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "boot-tests-" + Guid.NewGuid().ToString("N")));
        EngineLoop.Reset();
        // As a new process starts: the story mode is the one selected (an earlier test's menu may have left another).
        MainMenuState.SelectedMode = LTGameMode.Story;
        var game = Host.Boot.Start();
        StepUntil(() => InMainMenuTitle(game) && LTProgress.IsLoaded);
        // A player who has played the tutorial: the fridge's start magnet leads to the mode select, not the tutorial.
        LTProgress.OnTutorialCompleted();
        var menu = LTGame.MainMenuLogic;

        Host.Program.Feed("{Return}");
        StepUntil(() => menu.StateMachine.CurrentState == MainMenuStates.Community);
        Assert.Equal(MainMenuStates.Community, menu.StateMachine.CurrentState);
        Host.Program.Feed("{Return}");
        StepUntil(() => menu.StateMachine.CurrentState == MainMenuStates.ModeSelect);
        Assert.Equal(MainMenuStates.ModeSelect, menu.StateMachine.CurrentState);
        Host.Program.Feed("{Return}");
        StepUntil(() => menu.StateMachine.CurrentState == MainMenuStates.LevelSelect);
        Assert.Equal(MainMenuStates.LevelSelect, menu.StateMachine.CurrentState);
        Assert.Equal(LTGameMode.Story, menu.Data.CalendarController.SelectedGameMode);
        Assert.Equal(8, menu.Data.CalendarController.DayUIs().Count);

        Host.Program.Feed("{Escape}");
        StepUntil(() => menu.StateMachine.CurrentState == MainMenuStates.ModeSelect);
        Assert.Equal(MainMenuStates.ModeSelect, menu.StateMachine.CurrentState);
        Host.Program.Feed("{LeftArrow}");
        Host.Program.Feed("{Return}");
        // The tutorial magnet on the mode select cover opens the tutorial level: the game goes to its mode's intro state.
        var intro = game.GameModes[LTGameMode.Tutorial].IntroState;
        StepUntil(() => game.GameLogic.StateMachine.CurrentState == intro);
        Assert.Equal(intro, game.GameLogic.StateMachine.CurrentState);
        Assert.Equal(LTVenue.Tutorial, game.CurrentLevel.Venue);
    }

    [Fact]
    public void TheFridgesSettingsMagnetOpensTheSettingsOverlayWhoseVolumeSliderKeepsItsValue()
    {
        var game = BootToTheFridge();

        Keys("{DownArrow}", "{DownArrow}", "{Return}");
        StepUntil(() => game.MainSettingsMenu.IsOpen);
        Assert.True(game.MainSettingsMenu.IsOpen);
        // The overlay selects its default: the music volume slider; the player drags it down.
        var slider = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.GetComponent<UnityEngine.UI.Slider>();
        Assert.Equal("Music Volume", slider.name);
        slider.value = 0.3f;
        Host.Program.Feed("{Escape}");
        StepUntil(() => !game.MainSettingsMenu.IsOpen);

        Assert.False(game.MainSettingsMenu.IsOpen);
        Assert.Equal(0.3f, UnityEngine.PlayerPrefs.GetFloat("MusicMasterVolume;"), 3);
        Assert.Equal(0.3f, slider.value, 3);
    }

    [Fact]
    public void TheFridgesLocaleMagnetChangesTheLanguageOfTheLabels()
    {
        var game = BootToTheFridge();
        var label = game.MainSettingsMenu.transform.Find("Overlay/Settings/Settings Screen/graphics Tab Button/Label")
            .GetComponent<UnityEngine.UI.Text>();
        Assert.Equal("Graphics", label.text);

        Keys("{DownArrow}", "{DownArrow}", "{DownArrow}", "{DownArrow}", "{Return}");
        StepUntil(() => GameServices.Get<LocalizationService>().CurrentLocale != LocalizationService.Locale.en);

        Assert.Equal(LocalizationService.Locale.fr, GameServices.Get<LocalizationService>().CurrentLocale);
        Assert.Equal("Graphismes", label.text);
    }

    [Fact]
    public void EscapeInALevelPausesItAndResumesIt()
    {
        var game = BootIntoKitchenStory();

        Keys("{Escape}");
        StepUntil(() => game.InGamePauseMenu.IsOpen);
        Assert.True(game.InGamePauseMenu.IsOpen);
        Assert.True(GameManager.Instance.Paused);
        Keys("{Escape}");
        StepUntil(() => !game.InGamePauseMenu.IsOpen && !GameManager.Instance.Paused);

        Assert.False(game.InGamePauseMenu.IsOpen);
        Assert.False(GameManager.Instance.Paused);
        Assert.Equal(GameLogic.States.GamePlay, game.GameLogic.StateMachine.CurrentState);
    }

    [Fact]
    public void TheStoryEndScreenShowsTheGradeTheLevelEarned()
    {
        var game = BootIntoKitchenStory();

        Host.Program.Feed("setcoverage 100");
        StepUntil(() => game.GameLogic.StateMachine.CurrentState == GameLogic.States.GameEnd);
        Grading grading = null;
        StepUntil(() => (grading = UnityEngine.Object.FindObjectOfType<Grading>()) != null && grading.CurrentGrade == EGrades.A);

        Assert.NotNull(grading);
        Assert.Equal(EGrades.A, grading.CurrentGrade);
        var shown = Array.FindAll(grading.GetComponentsInChildren<UnityEngine.Transform>(), t => t.parent != null && t.parent.name == "Grades");
        Assert.Equal(new[] { "A" }, Array.ConvertAll(shown, t => t.name));
    }

    /// <summary>
    /// Keys tapped one after another, each let go for a frame before the next (as fingers do).
    /// </summary>
    private static void Keys(params string[] keys)
    {
        foreach (var key in keys)
        {
            Host.Program.Step();
            Host.Program.Feed(key);
            Host.Program.Step();
        }
    }

    private static LTGame BootToTheFridge()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "boot-tests-" + Guid.NewGuid().ToString("N")));
        EngineLoop.Reset();
        var game = Host.Boot.Start();
        StepUntil(() => InMainMenuTitle(game) && LTProgress.IsLoaded);
        Host.Program.Feed("{Return}");
        StepUntil(() => LTGame.MainMenuLogic.StateMachine.CurrentState == MainMenuStates.Community);
        Assert.Equal(MainMenuStates.Community, LTGame.MainMenuLogic.StateMachine.CurrentState);
        return game;
    }

    private static LTGame BootIntoKitchenStory()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "boot-tests-" + Guid.NewGuid().ToString("N")));
        EngineLoop.Reset();
        var game = Host.Boot.Start();
        Host.Program.Feed("`");
        StepUntil(() => Host.Boot.Console.Visible && LTGame.MainMenuLogic != null
            && LTGame.MainMenuLogic.StateMachine.CurrentState == MainMenuStates.Community);
        LTGame.MainMenuLogic.StateMachine.Goto(MainMenuStates.LevelSelect);
        Host.Program.Feed("openlevel Kitchen Story");
        StepUntil(() => game.GameLogic.StateMachine.CurrentState == GameLogic.States.GamePlay);
        Assert.Equal(GameLogic.States.GamePlay, game.GameLogic.StateMachine.CurrentState);
        return game;
    }

    private static void StepUntil(Func<bool> done)
    {
        for (int frame = 0; frame < 1200 && !done(); frame++)
        {
            Host.Program.Step();
        }
    }

    private static bool InMainMenuTitle(LTGame game)
    {
        return game.GameLogic.StateMachine.CurrentState == GameLogic.States.MainMenu
            && LTGame.MainMenuLogic != null
            && LTGame.MainMenuLogic.StateMachine.CurrentState == MainMenuStates.Title;
    }
}
