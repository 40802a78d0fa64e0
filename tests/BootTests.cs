using System;
using System.IO;
using System.Linq;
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
        // The console's lines only: a typed space also takes the scene's screenshot (TestSnap), which Steam's stand-in logs.
        var output = string.Join(Environment.NewLine, Array.FindAll(printed.ToString().Split(Environment.NewLine),
            l => l.StartsWith("console: "))) + Environment.NewLine;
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
        ReloadSave(saveFolder);
        Assert.True(LTProgress.HasLevelBeenCleared(LTVenue.Kitchen, LTGameMode.Story));
        // Quick and edible, but a coverage of 100 spread over the sixteen sections burns each: no toast quality criterion.
        Assert.Equal(EGrades.A, LTProgress.GetBestGradeForLevel(LTVenue.Kitchen, LTGameMode.Story));
    }

    [Fact]
    public void AStoryLevelOpenedFromTheStartIsToastedByItsHeatOnItsFloorAndEndsGradedAndIsSaved()
    {
        var printed = new StringWriter();
        var standardOutput = Console.Out;
        Console.SetOut(printed);
        string saveFolder;
        try
        {
            saveFolder = OpenLevelFromTheConsole("openlevel Kitchen Story", GameLogic.States.GamePlay);
            StepUntil(() => LTGame.Instance.GameLogic.StateMachine.CurrentState == GameLogic.States.GameEnd, 1800);
        }
        finally
        {
            Console.SetOut(standardOutput);
        }

        Assert.Equal(GameLogic.States.GameEnd, LTGame.Instance.GameLogic.StateMachine.CurrentState);
        // On its floor the bread is grounded: no airborne achievement is asked for frame after frame.
        Assert.True(LTGame.Instance.Bread.IsGrounded);
        Assert.DoesNotContain("AirborneForNSeconds", printed.ToString());
        ReloadSave(saveFolder);
        Assert.True(LTProgress.HasLevelBeenCleared(LTVenue.Kitchen, LTGameMode.Story));
        // Toasted evenly to the coverage that ends the level, quickly and without burning: every criterion met.
        Assert.Equal(EGrades.APlusPlus, LTProgress.GetBestGradeForLevel(LTVenue.Kitchen, LTGameMode.Story));
    }

    [Fact]
    public void KeysTypedIntoTheStartWalkTheMainMenuFromTheTitleToTheCalendarAndIntoALevel()
    {
        var game = KeysToTheCalendar();
        var menu = LTGame.MainMenuLogic;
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
    public void ArrowKeysOnTheCalendarSelectADayAndReturnStartsItsLevel()
    {
        var game = KeysToTheCalendar();
        var calendar = LTGame.MainMenuLogic.Data.CalendarController;

        // From no day, up goes to the second row's first day (Friday), up again to the first row's (Monday).
        Keys("{UpArrow}");
        Assert.Equal(CalendarWeekdays.Friday, calendar.SelectedDay);
        Keys("{UpArrow}");
        Assert.Equal(CalendarWeekdays.Monday, calendar.SelectedDay);
        Assert.True(calendar.SelectedDayUI.IsSelected);
        Keys("{Return}");
        StepUntil(() => game.GameLogic.StateMachine.CurrentState == GameLogic.States.GamePlay);

        Assert.Equal(GameLogic.States.GamePlay, game.GameLogic.StateMachine.CurrentState);
        Assert.Equal(LTVenue.Kitchen, game.CurrentLevel.Venue);
        Assert.Equal(LTGameMode.Story, MainMenuState.SelectedMode);
    }

    [Fact]
    public void TabOnTheCalendarShowsTheCheeseHuntsDaysWithItsLastDaySelectedAndReturnStartsItsLevel()
    {
        var game = KeysToTheCalendar();
        var calendar = LTGame.MainMenuLogic.Data.CalendarController;

        // No day is selected yet: the cheese hunt's tab selects its last unlocked day, the petrol station's Sunday.
        Keys("{Tab}");
        Assert.Equal(LTGameMode.CheeseHunt, calendar.SelectedGameMode);
        Assert.Equal(7, calendar.DayUIs().Count);
        Assert.Equal(CalendarWeekdays.Sunday, calendar.SelectedDay);
        Assert.True(calendar.SelectedDayUI.IsSelected);
        Keys("{Return}");
        StepUntil(() => game.GameLogic.StateMachine.CurrentState == GameLogic.States.HuntModePlay);
        MainMenuState.SelectedMode = LTGameMode.Story;

        Assert.Equal(GameLogic.States.HuntModePlay, game.GameLogic.StateMachine.CurrentState);
        Assert.Equal(LTVenue.PetrolStation, game.CurrentLevel.Venue);
        Assert.Equal(LTGameMode.CheeseHunt, game.CurrentLevel.GameMode);
    }

    [Fact]
    public void ACheeseHuntOpenedFromTheConsoleEndsWhenAllItsCheeseIsCollectedGradedAndIsSaved()
    {
        var saveFolder = OpenLevelFromTheConsole("openlevel Kitchen CheeseHunt", GameLogic.States.HuntModePlay);
        Host.Program.Feed("collectcheese");
        StepUntil(() => LTGame.Instance.GameLogic.StateMachine.CurrentState == GameLogic.States.HuntModeEnd);

        Assert.Equal(GameLogic.States.HuntModeEnd, LTGame.Instance.GameLogic.StateMachine.CurrentState);
        ReloadSave(saveFolder);
        Assert.True(LTProgress.HasLevelBeenCleared(LTVenue.Kitchen, LTGameMode.CheeseHunt));
        // Collected within the kitchen's A++ time (60 s).
        Assert.Equal(EGrades.APlusPlus, LTProgress.GetBestGradeForLevel(LTVenue.Kitchen, LTGameMode.CheeseHunt));
        Assert.Equal(100f, LTProgress.GetBestGradeFloatAttributeForLevel(LTVenue.Kitchen, LTGameMode.CheeseHunt, LTPlaySessionAttribute.BestGradeIntegrity));
    }

    [Fact]
    public void ADemolishLevelOpenedFromTheConsoleEndsWhenItsTimeRunsOutGradedAndIsSaved()
    {
        var saveFolder = OpenLevelFromTheConsole("openlevel Kitchen Demolish", GameLogic.States.DemolishModePlay);
        Host.Program.Feed("vanquish");
        StepUntil(() => LTGame.Instance.GameLogic.StateMachine.CurrentState == GameLogic.States.DemolishModeEnd, 6000);

        Assert.Equal(GameLogic.States.DemolishModeEnd, LTGame.Instance.GameLogic.StateMachine.CurrentState);
        ReloadSave(saveFolder);
        Assert.True(LTProgress.HasLevelBeenCleared(LTVenue.Kitchen, LTGameMode.Demolish));
        // Ten props smashed three per two seconds, each within five seconds of the last: one combo of 10 x 500 at x11.
        Assert.Equal(EGrades.APlusPlus, LTProgress.GetBestGradeForLevel(LTVenue.Kitchen, LTGameMode.Demolish));
        Assert.Equal(55000f, LTProgress.GetBestGradeFloatAttributeForLevel(LTVenue.Kitchen, LTGameMode.Demolish, LTPlaySessionAttribute.BestGradeDamage));
    }

    [Fact]
    public void ACircuitOpenedFromTheConsoleEndsAtItsLastCheckpointGradedAndIsSaved()
    {
        var saveFolder = OpenLevelFromTheConsole("openlevel Kitchen Circuit", GameLogic.States.CircuitModePlay);
        // A slow start through two checkpoints, three seconds apart, then a restart by the pause menu's keys: its split
        // times are not those of the run that follows.
        var game = LTGame.Instance;
        var level = game.CurrentLevel;
        foreach (var checkpoint in UnityEngine.Object.FindObjectOfType<CheckpointList>().ToList().Take(2))
        {
            StepUntil(() => false, 180);
            game.Bread.rootRb.position = checkpoint.transform.position;
        }
        Keys("{Escape}");
        StepUntil(() => game.InGamePauseMenu.IsOpen);
        Keys("{DownArrow}", "{Return}", "{Return}");
        StepUntil(() => game.CurrentLevel != level && game.GameLogic.StateMachine.CurrentState == GameLogic.States.CircuitModePlay && !GameManager.Instance.Paused);
        // The bread is moved into each checkpoint's trigger a second apart.
        foreach (var checkpoint in UnityEngine.Object.FindObjectOfType<CheckpointList>().ToList())
        {
            StepUntil(() => false, 60);
            LTGame.Instance.Bread.rootRb.position = checkpoint.transform.position;
        }
        StepUntil(() => LTGame.Instance.GameLogic.StateMachine.CurrentState == GameLogic.States.CircuitModeEnd);

        Assert.Equal(GameLogic.States.CircuitModeEnd, LTGame.Instance.GameLogic.StateMachine.CurrentState);
        ReloadSave(saveFolder);
        Assert.True(LTProgress.HasFinishedCircuitLevel(LTVenue.Kitchen));
        Assert.Equal(EGrades.APlusPlus, LTProgress.GetBestGradeForLevel(LTVenue.Kitchen, LTGameMode.Circuit));
        Assert.Equal(4f, LTProgress.GetBestGradeFloatAttributeForLevel(LTVenue.Kitchen, LTGameMode.Circuit, LTPlaySessionAttribute.BestTime), 1);
        Assert.Equal(2f, LTProgress.GetBestSplitTimeForLevel(LTVenue.Kitchen, 1), 1);
    }

    [Fact]
    public void AZeroGravityLevelOpenedFromTheConsoleEndsWhenTheToastIsPresentedGradedAndIsSaved()
    {
        var saveFolder = OpenLevelFromTheConsole("openlevel Kitchen ZeroGravity", GameLogic.States.ZeroGravityModePlay);
        // The heat where the bread starts toasts it; then the bread is moved onto the goal plate's trigger.
        StepUntil(() => LTGame.Instance.HasMinimumCoverageToEndLevel);
        LTGame.Instance.Bread.rootRb.position = UnityEngine.Object.FindObjectOfType<GoalPlate>().transform.position;
        StepUntil(() => LTGame.Instance.GameLogic.StateMachine.CurrentState == GameLogic.States.ZeroGravityModeEnd);

        Assert.Equal(GameLogic.States.ZeroGravityModeEnd, LTGame.Instance.GameLogic.StateMachine.CurrentState);
        ReloadSave(saveFolder);
        Assert.True(LTProgress.HasLevelBeenCleared(LTVenue.Kitchen, LTGameMode.ZeroGravity));
        // Quick, edible, toasted evenly and no fuel burnt: every criterion met.
        Assert.Equal(EGrades.APlusPlus, LTProgress.GetBestGradeForLevel(LTVenue.Kitchen, LTGameMode.ZeroGravity));
        Assert.Equal(0f, LTProgress.GetBestGradeFloatAttributeForLevel(LTVenue.Kitchen, LTGameMode.ZeroGravity, LTPlaySessionAttribute.BestGradeFuel));
        Assert.Equal(100f, LTProgress.GetBestGradeFloatAttributeForLevel(LTVenue.Kitchen, LTGameMode.ZeroGravity, LTPlaySessionAttribute.BestGradeEdibility));
    }

    [Fact]
    public void APointToPointLevelOpenedFromTheConsoleEndsOnItsPlateAndIsSavedAsPlayed()
    {
        var saveFolder = OpenLevelFromTheConsole("openlevel Tf2 PointToPoint", GameLogic.States.PointToPointPlay);
        StepUntil(() => false, 120);
        // The bread is moved onto the goal plate's trigger.
        LTGame.Instance.Bread.rootRb.position = UnityEngine.Object.FindObjectOfType<GoalPlate>().transform.position;
        StepUntil(() => LTGame.Instance.GameLogic.StateMachine.CurrentState == GameLogic.States.PointToPointEnd);

        Assert.Equal(GameLogic.States.PointToPointEnd, LTGame.Instance.GameLogic.StateMachine.CurrentState);
        // The mode records no result: the save holds the level as played (written when the play state is left).
        AssertSavedAsPlayedOnly(saveFolder, LTGameMode.PointToPoint, LTVenue.Tf2);
    }

    [Fact]
    public void TheTutorialOpenedFromTheConsoleEndsWhenTheToastIsToastedAndIsSavedAsCompleted()
    {
        var saveFolder = OpenLevelFromTheConsole("openlevel Tutorial Tutorial", GameLogic.States.TutorialPlay);
        // The bread, put at the first step's start, is toasted there by the heat.
        StepUntil(() => LTGame.Instance.GameLogic.StateMachine.CurrentState == GameLogic.States.TutorialEnd, 1800);

        Assert.Equal(GameLogic.States.TutorialEnd, LTGame.Instance.GameLogic.StateMachine.CurrentState);
        ReloadSave(saveFolder);
        Assert.True(LTProgress.HasTutorialBeenCompleted);
        Assert.True(LTProgress.HasLevelBeenPlayed(LTGameMode.Tutorial, LTVenue.Tutorial));
    }

    [Fact]
    public void TabTakesTheCalendarToTheFreeRoamWhoseDayLeadsToTheBreadSelectWhereTheChosenBreadPlaysUntilQuitAndIsSavedAsPlayed()
    {
        // Free roam starts only from the bread select screen (MainMenuState.OnStartLevelRequested), with the picked bread:
        // the calendar's free roam day leads there (setting the mode and venue); Return there starts the level.
        var saveFolder = Path.Combine(Path.GetTempPath(), "boot-tests-" + Guid.NewGuid().ToString("N"));
        var game = KeysToTheCalendar(saveFolder);
        var calendar = LTGame.MainMenuLogic.Data.CalendarController;
        // Tab past the cheese hunt to the free roam; up from its last day (Sunday) to Wednesday, left twice to Monday.
        Keys("{Tab}", "{Tab}");
        Assert.Equal(LTGameMode.FreeRoam, calendar.SelectedGameMode);
        Keys("{UpArrow}", "{LeftArrow}", "{LeftArrow}", "{Return}");
        StepUntil(() => LTGame.MainMenuLogic.StateMachine.CurrentState == MainMenuStates.BreadSelect);
        Assert.Equal(MainMenuStates.BreadSelect, LTGame.MainMenuLogic.StateMachine.CurrentState);
        // From the wholemeal, right to the cracker, left back and left again round to the bagel.
        Keys("{RightArrow}");
        Assert.Equal(BreadTypes.Cracker, GameManager.Instance._selectedFreeRoamBreadType);
        Keys("{LeftArrow}", "{LeftArrow}", "{Return}");
        StepUntil(() => game.GameLogic.StateMachine.CurrentState == GameLogic.States.FreeRoamPlay);
        MainMenuState.SelectedMode = LTGameMode.Story;
        Assert.Equal(GameLogic.States.FreeRoamPlay, game.GameLogic.StateMachine.CurrentState);
        Assert.Equal(LTVenue.Kitchen, game.CurrentLevel.Venue);
        Assert.Equal("BagelBreadControl", LTGame.Instance.Bread.name);
        Assert.True(LTGame.Instance.Bread.gameObject.activeInHierarchy);
        Assert.False(UnityEngine.GameObject.Find("bread"));
        StepUntil(() => false, 600);
        Assert.Equal(GameLogic.States.FreeRoamPlay, LTGame.Instance.GameLogic.StateMachine.CurrentState);

        // The mode has no end of its own: the player quits through the pause menu's quit confirmation.
        Keys("{Escape}");
        StepUntil(() => LTGame.Instance.InGamePauseMenu.IsOpen);
        UnityEngine.GameObject.Find("Confirm Quit").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        StepUntil(() => LTGame.Instance.GameLogic.StateMachine.CurrentState == GameLogic.States.MainMenu);

        Assert.Equal(GameLogic.States.MainMenu, LTGame.Instance.GameLogic.StateMachine.CurrentState);
        AssertSavedAsPlayedOnly(saveFolder, LTGameMode.FreeRoam, LTVenue.Kitchen);
    }

    [Fact]
    public void TheEpilogueOpenedFromTheConsoleEndsWhenTheBreadTouchesBobWithTheCarCrashAndIsSavedAsCompleted()
    {
        var saveFolder = OpenLevelFromTheConsole("openlevel Epilogue Story", GameLogic.States.GamePlay);
        // Bob's car hits its bump three seconds in (its boot pops open); then the bread touches Bob, whose shock his
        // animator's shock layers show.
        StepUntil(() => false, 240);
        var errors = new StringWriter();
        var standardError = Console.Error;
        Console.SetError(errors);
        try
        {
            Host.Program.Feed("triggerepiloguecutscene");
            StepUntil(() => LTGame.Instance.GameLogic.StateMachine.CurrentState == GameLogic.States.EpilogueCarCrash);
        }
        finally
        {
            Console.SetError(standardError);
        }
        Assert.DoesNotContain("Invalid Layer Index", errors.ToString());
        Assert.Equal(GameLogic.States.EpilogueCarCrash, LTGame.Instance.GameLogic.StateMachine.CurrentState);
        StepUntil(() => LTGame.Instance.SceneManager.PrimaryScene != null);
        Assert.Equal("epilogue_car_crash", LTGame.Instance.SceneManager.PrimaryScene.SceneName);
        Assert.False(LTProgress.HasEpilogueBeenCompleted);

        // The car crash cutscene plays to its end, records the epilogue and returns to the menu's calendar.
        StepUntil(() => LTGame.Instance.GameLogic.StateMachine.CurrentState == GameLogic.States.MainMenu);
        Assert.Equal(GameLogic.States.MainMenu, LTGame.Instance.GameLogic.StateMachine.CurrentState);
        Assert.Equal(MainMenuStates.LevelSelect, LTGame.MainMenuLogic.StateMachine.CurrentState);
        // The save file holds the completion (written as the cutscene was left) and the level as played (written on leaving it).
        AssertSavedAsPlayedOnly(saveFolder, LTGameMode.Story, LTVenue.Epilogue);
        Assert.True(LTProgress.HasEpilogueBeenCompleted);
    }

    [Fact]
    public void TheSpaceBattleOpenedFromTheConsoleEndsWhenTheToastIsPresentedWithItsGradeAndAchievement()
    {
        // May 4th has no way in from the menu (its fridge magnet is hidden, MainMenuState.OnRequestStartMay4th is empty):
        // the console opens its level, the zero gravity mode's May4th venue.
        var saveFolder = OpenLevelFromTheConsole("openlevel May4th ZeroGravity", GameLogic.States.ZeroGravityModeIntro);
        Assert.True(LTGame.Instance.InSpaceBattle);
        StepUntil(() => false, 60);
        // Two presses skip the intro cinematic, which hands the fighter over.
        Keys("{Return}", "{Return}");
        StepUntil(() => LTGame.Instance.GameLogic.StateMachine.CurrentState == GameLogic.States.ZeroGravityModePlay);
        Assert.Equal(GameLogic.States.ZeroGravityModePlay, LTGame.Instance.GameLogic.StateMachine.CurrentState);
        Assert.True(LTGame.Instance.Bread.GetComponent<PlayerShipControlWithRoll>().enabled);
        Host.Program.Feed("setcoverage 100");
        StepUntil(() => false, 120);
        UnityEngine.Object.FindObjectOfType<GoalPlate>().gameObject.SendMessage("OnTriggerEnter", LTGame.Instance.Bread.rootRb.GetComponentInChildren<UnityEngine.Collider>());
        StepUntil(() => LTGame.Instance.GameLogic.StateMachine.CurrentState == GameLogic.States.ZeroGravityModeEnd);

        Assert.Equal(GameLogic.States.ZeroGravityModeEnd, LTGame.Instance.GameLogic.StateMachine.CurrentState);
        // Within the par time and edible; no fighter or turret shot down, no accuracy: two of the five goals, a C.
        Grading grading = null;
        StepUntil(() => (grading = UnityEngine.Object.FindObjectOfType<ZeroGEndScreen>().GetComponentInChildren<Grading>()) != null && grading.CurrentGrade == EGrades.C);
        Assert.Equal(EGrades.C, grading.CurrentGrade);
        bool achieved;
        Steamworks.SteamUserStats.GetAchievement("May4thComplete", out achieved);
        Assert.True(achieved);
        // The battle keeps no result: the save holds the level as played.
        AssertSavedAsPlayedOnly(saveFolder, LTGameMode.ZeroGravity, LTVenue.May4th);
    }

    /// <summary>
    /// Boots with a fresh save folder, opens the console on the menu's level select and types the open level line;
    /// returns the save folder once the level is in the given play state.
    /// </summary>
    internal static string OpenLevelFromTheConsole(string line, GameLogic.States play)
    {
        var saveFolder = Path.Combine(Path.GetTempPath(), "boot-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saveFolder);
        EngineLoop.Reset();
        var game = Host.Boot.Start();
        Host.Program.Feed("`");
        StepUntil(() => Host.Boot.Console.Visible && LTGame.MainMenuLogic != null
            && LTGame.MainMenuLogic.StateMachine.CurrentState == MainMenuStates.Community);
        LTGame.MainMenuLogic.StateMachine.Goto(MainMenuStates.LevelSelect);
        Host.Program.Feed(line);
        StepUntil(() => game.GameLogic.StateMachine.CurrentState == play);
        Assert.Equal(play, game.GameLogic.StateMachine.CurrentState);
        return saveFolder;
    }

    // The save file that the level wrote, read back as the next start reads it.
    private static void ReloadSave(string saveFolder)
    {
        Assert.True(File.Exists(Path.Combine(saveFolder, "save.dat")));
        LTProgress.Load();
    }

    // A mode that records no result: the level is saved as played, not cleared.
    private static void AssertSavedAsPlayedOnly(string saveFolder, LTGameMode mode, LTVenue venue)
    {
        ReloadSave(saveFolder);
        Assert.True(LTProgress.HasLevelBeenPlayed(mode, venue));
        Assert.False(LTProgress.HasLevelBeenCleared(venue, mode));
    }

    [Fact]
    public void TheGameplayCameraFollowsTheBreadInAStoryLevelOpenedFromTheStart()
    {
        OpenLevelFromTheConsole("openlevel Kitchen Story", GameLogic.States.GamePlay);
        StepUntil(() => false, 60);
        var before = UnityEngine.Camera.main.transform.position;
        // The bread moves on 20 m straight away from the camera (the stand-in engine has no physics: the test moves
        // its root as the physics would).
        var root = LTGame.Instance.Bread.rootRb.transform;
        var away = root.position - before;
        away.y = 0f;
        var offset = away.normalized * 20f;
        root.position += offset;
        StepUntil(() => false, 300);

        var after = UnityEngine.Camera.main.transform.position;
        Assert.True(UnityEngine.Vector3.Distance(before + offset, after) < 1f, "camera " + before + " -> " + after);
    }

    [Fact]
    public void TheMenuMusicPlaysFromTheStartAndALevelsIntroSoundPlaysForItsClip()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "boot-tests-" + Guid.NewGuid().ToString("N")));
        EngineLoop.Reset();
        var game = Host.Boot.Start();
        Host.Program.Feed("`");
        StepUntil(() => InMainMenuTitle(game) && Host.Boot.Console.Visible);

        var music = Playing("MusicMainMenu");
        Assert.NotNull(music);
        Assert.True(music.loop);
        Assert.Same(GameServices.Get<IAudioFileService>().MusicGroup, music.outputAudioMixerGroup);

        LTGame.MainMenuLogic.StateMachine.Goto(MainMenuStates.LevelSelect);
        Host.Program.Feed("openlevel Kitchen Story");
        StepUntil(() => Playing("DoorClose") != null);
        // The level intro closes its door (LevelIntroSequence.CloseDoor).
        var door = Playing("DoorClose");
        Assert.NotNull(door);
        // In the sound effects group, whose volume the settings set.
        Assert.Same(GameServices.Get<IAudioFileService>().SoundEffectsGroup, door.outputAudioMixerGroup);
        // The one-second clip, played at the file's random pitch (0.8 to 1.2), ends within 1.5 s; the menu music plays on.
        bool ended = false;
        for (int frame = 0; frame < 90; frame++)
        {
            Host.Program.Step();
            ended |= !door.isPlaying;
        }
        Assert.True(ended);
        Assert.NotNull(Playing("MusicMainMenu"));
    }

    [Fact]
    public void SpaceTypedIntoTheStartSavesAScreenshotAsAPngFileAndHandsItToSteam()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "boot-tests-" + Guid.NewGuid().ToString("N")));
        EngineLoop.Reset();
        var printed = new StringWriter();
        var standardOutput = Console.Out;
        Console.SetOut(printed);
        try
        {
            var game = Host.Boot.Start();
            StepUntil(() => InMainMenuTitle(game));
            Host.Program.Feed("{Space}");
            for (int frame = 0; frame < 3; frame++)
            {
                Host.Program.Step();
            }
        }
        finally
        {
            Console.SetOut(standardOutput);
        }

        const string handed = "Steam screenshot library (not available here): ";
        var line = Array.Find(printed.ToString().Split(Environment.NewLine), l => l.StartsWith(handed));
        Assert.NotNull(line);
        var file = line.Substring(handed.Length, line.LastIndexOf(' ') - handed.Length);
        var bytes = File.ReadAllBytes(file);
        File.Delete(file);
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A }, bytes[..8]);
        Assert.EndsWith(" 1920x1080", line);
    }

    private static UnityEngine.AudioSource Playing(string soundId)
    {
        var sound = UnityEngine.GameObject.Find("Sound - " + soundId);
        var source = sound == null ? null : sound.GetComponent<UnityEngine.AudioSource>();
        return source != null && source.isPlaying ? source : null;
    }

    [Fact]
    public void TheFridgesSettingsMagnetOpensTheSettingsOverlayWhereLeftTurnsTheMusicDownForTheNextStartAndAfterItsEscapeTheStartMagnetStartsTheTutorial()
    {
        var game = BootToTheFridge();

        Keys("{DownArrow}", "{DownArrow}", "{Return}");
        StepUntil(() => game.MainSettingsMenu.IsOpen);
        Assert.True(game.MainSettingsMenu.IsOpen);
        // The overlay selects its default, the music volume slider (at the starting 0.8); left moves it down a tenth each.
        var slider = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.GetComponent<UnityEngine.UI.Slider>();
        Assert.Equal("Music Volume", slider.name);
        Keys("{LeftArrow}", "{LeftArrow}", "{LeftArrow}", "{Escape}");
        StepUntil(() => !game.MainSettingsMenu.IsOpen);
        Assert.False(game.MainSettingsMenu.IsOpen);
        Assert.Equal(0.5f, slider.value, 3);
        Assert.Equal(0.5f, UnityEngine.PlayerPrefs.GetFloat("MusicMasterVolume;"), 3);
        // The fridge answers again: up from the settings magnet to the start magnet, which starts the tutorial on a new save.
        Keys("{UpArrow}", "{UpArrow}", "{Return}");
        StepUntil(() => game.GameLogic.StateMachine.CurrentState == GameLogic.States.TutorialPlay);
        Assert.Equal(GameLogic.States.TutorialPlay, game.GameLogic.StateMachine.CurrentState);

        // A new process on the same folder: the next start reads the preference back and sets its own mixer.
        EngineLoop.Reset();
        game = Host.Boot.Start();
        StepUntil(() => InMainMenuTitle(game) && GameServices.Get<IAudioService>().Initialised);
        Assert.Equal(0.5f, GameServices.Get<IAudioService>().MusicMasterVolume, 3);
        float decibels;
        Assert.True(GameServices.Get<IAudioFileService>().AudioMixer.GetFloat("musicMasterVolume", out decibels));
        // The mixer's gain is the volume over the starting 0.8: 0.625, about -4.08 dB.
        Assert.Equal(-4.08f, decibels, 2);
    }

    [Fact]
    public void ShadowsAndAnInvertedMouseChosenByKeysInTheFridgesSettingsOverlayAreAppliedAtTheNextStart()
    {
        var game = BootToTheFridge();

        // The settings magnet opens the overlay on the music volume; down past the sound volume to the graphics tab's button,
        // whose Return opens the video tab; down past the resolution, Apply Resolution, the windowed toggle and the texture
        // quality to the shadow quality, where right turns high round to off.
        Keys("{DownArrow}", "{DownArrow}", "{Return}", "{DownArrow}", "{DownArrow}", "{Return}");
        Keys(Enumerable.Repeat("{DownArrow}", 5).Append("{RightArrow}").ToArray());
        Assert.Equal(0, Preferences.ShadowQuality);
        // Up to the controls tab's button, whose Return opens the controls tab; down past the control scheme and the twelve
        // traversal keys to invert mouse X, which Return turns on; Escape closes the overlay.
        Keys(Enumerable.Repeat("{UpArrow}", 5).Append("{Return}").Concat(Enumerable.Repeat("{DownArrow}", 14)).ToArray());
        Assert.Equal("invertMouseXToggle", UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);
        Keys("{Return}", "{Escape}");
        StepUntil(() => !game.MainSettingsMenu.IsOpen);
        Assert.False(game.MainSettingsMenu.IsOpen);

        // A new process on the same folder, its quality level the engine's default: the start sets the level of the saved
        // shadows (off) and textures (high), and the mouse camera control reads its inversion.
        EngineLoop.Reset();
        var saved = File.ReadAllLines(Path.Combine(UnityEngine.Application.persistentDataPath, "PlayerPrefs.txt"));
        Assert.Contains("i\tshadows_quality\t0", saved);
        Assert.Contains("i\tInvertXMouse\t1", saved);
        UnityEngine.QualitySettings.SetQualityLevel(5);
        game = Host.Boot.Start();
        StepUntil(() => InMainMenuTitle(game));
        Assert.Equal(0 * 3 + 2, UnityEngine.QualitySettings.GetQualityLevel());
        Assert.True(game.MainSettingsMenu.GetComponentInChildren<MouseCameraControl>().flipX);
    }

    [Fact]
    public void TheFridgesLeaderboardMagnetListsTheFasterOfTwoWonRunsOfALevelAndEscapeClosesItForTheFridge()
    {
        // The Steam stand-in's boards live as long as the test process: other tests' wins are cleared first.
        ((System.Collections.IList)typeof(Steamworks.SteamUserStats).GetField("s_boards", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
        // Before any win its boards hold no score: the leaderboard opens on them without an error.
        BootToTheFridge();
        var errors = new StringWriter();
        var standardError = Console.Error;
        Console.SetError(errors);
        try
        {
            Keys("{DownArrow}", "{DownArrow}", "{DownArrow}", "{Return}");
            StepUntil(() => false, 120);
        }
        finally
        {
            Console.SetError(standardError);
        }
        Assert.True(Host.Screens.Leaderboards.gameObject.activeInHierarchy);
        Assert.DoesNotContain("Exception", errors.ToString());

        var game = BootIntoKitchenStory();
        Func<GameLogic.States, bool> inState = state => game.GameLogic.StateMachine.CurrentState == state;
        // A quick run, won at once from the console; Return on the end screen's next level button goes on to the lounge,
        // whose pause menu quits (its fifth button) to the calendar.
        Host.Program.Feed("setcoverage 100");
        StepUntil(() => inState(GameLogic.States.GameEnd));
        float fast = GameManager.Instance.gameTimer;
        StepUntil(() => false, 180);
        Keys("{Return}");
        StepUntil(() => inState(GameLogic.States.GamePlay) && game.CurrentLevel.Venue == LTVenue.Lounge);
        Keys("{Escape}");
        StepUntil(() => game.InGamePauseMenu.IsOpen);
        Keys("{DownArrow}", "{DownArrow}", "{DownArrow}", "{DownArrow}", "{Return}", "{Return}");
        StepUntil(() => inState(GameLogic.States.MainMenu) && LTGame.MainMenuLogic.StateMachine.CurrentState == MainMenuStates.LevelSelect);
        // The kitchen again (Monday), won two seconds in: a slower time.
        Keys("{UpArrow}", "{UpArrow}", "{Return}");
        StepUntil(() => inState(GameLogic.States.GamePlay));
        StepUntil(() => false, 120);
        Host.Program.Feed("setcoverage 100");
        StepUntil(() => inState(GameLogic.States.GameEnd));
        Assert.True(GameManager.Instance.gameTimer > fast + 1f);

        // A new start (Steam's servers keep the boards): Return on the title, down the fridge to its leaderboard magnet.
        EngineLoop.Reset();
        game = Host.Boot.Start();
        StepUntil(() => InMainMenuTitle(game) && LTProgress.IsLoaded);
        Keys("{Return}");
        StepUntil(() => LTGame.MainMenuLogic.StateMachine.CurrentState == MainMenuStates.Community);
        Keys("{DownArrow}", "{DownArrow}", "{DownArrow}", "{Return}");
        var screen = Host.Screens.Leaderboards;
        Assert.True(screen.gameObject.activeInHierarchy);
        // Its first board is the story kitchen's: the one local user's faster time.
        var table = screen.GetComponent<LeaderboardView>().MainTable;
        Func<string, string> text = name => table.Entries[0].transform.Find(name).GetComponent<UnityEngine.UI.Text>().text;
        StepUntil(() => text("nameText") != "", 120);
        Assert.Equal(new[] { "00001", Environment.UserName, NumberX.ToTimeString((int)(fast * 1000) / 1000f) },
            new[] { text("rankText"), text("nameText"), text("scoreText") });
        Assert.Equal(table.EntryHighlightColor, table.Entries[0].BackgroundImage.color);

        Keys("{Escape}");
        StepUntil(() => !screen.gameObject.activeInHierarchy);
        Assert.False(screen.gameObject.activeInHierarchy);
        Assert.False(game.MainSettingsMenu.IsOpen);
        Assert.Equal(MainMenuStates.Community, LTGame.MainMenuLogic.StateMachine.CurrentState);
        // The fridge answers the arrows again.
        Keys("{DownArrow}");
        Assert.Equal(OverlayMenuOptions.Locale, LTGame.MainMenuLogic.Data.MainMenuOptions.Selection);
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
    public void TheFridgesCreditsMagnetOpensTheCreditsWithTheirCaptionsAndEscapeReturnsToTheFridge()
    {
        BootToTheFridge();
        var menu = LTGame.MainMenuLogic;

        Keys("{DownArrow}", "{DownArrow}", "{DownArrow}", "{DownArrow}", "{DownArrow}", "{Return}");
        StepUntil(() => menu.StateMachine.CurrentState == MainMenuStates.Credits);
        Assert.Equal(MainMenuStates.Credits, menu.StateMachine.CurrentState);
        var captions = menu.Data.Credits.GetComponentsInChildren<UITextUnlocalized>().Select(l => l.Text).OrderBy(t => t);
        Assert.Equal(new[] { "Art", "Design", "Programming", "Sound" }, captions);
        Keys("{Escape}");
        StepUntil(() => menu.StateMachine.CurrentState == MainMenuStates.Community);

        Assert.Equal(MainMenuStates.Community, menu.StateMachine.CurrentState);
    }

    [Fact]
    public void BackOnTheFridgeAfterALevelTheArrowsMoveItsSelection()
    {
        var game = KeysToTheCalendar();
        Keys("{UpArrow}", "{UpArrow}", "{Return}");
        StepUntil(() => game.GameLogic.StateMachine.CurrentState == GameLogic.States.GamePlay);
        // The pause menu's quit (the fifth button) and its confirmation, then back from the calendar and the mode select.
        Keys("{Escape}");
        StepUntil(() => game.InGamePauseMenu.IsOpen);
        Keys("{DownArrow}", "{DownArrow}", "{DownArrow}", "{DownArrow}", "{Return}", "{Return}");
        var menu = LTGame.MainMenuLogic;
        StepUntil(() => menu.StateMachine.CurrentState == MainMenuStates.LevelSelect && !GameManager.Instance.Paused);
        foreach (var next in new[] { MainMenuStates.ModeSelect, MainMenuStates.Community })
        {
            Keys("{Escape}");
            StepUntil(() => menu.StateMachine.CurrentState == next);
            Assert.Equal(next, menu.StateMachine.CurrentState);
        }

        Keys("{DownArrow}");
        Assert.Equal(OverlayMenuOptions.Tutorial, menu.Data.MainMenuOptions.Selection);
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
    public void KeysOnThePauseMenusSharingScreenTurnGifRecordingOnAndEscapeCancelsAShareThatFailed()
    {
        var game = BootIntoKitchenStory();
        var events = UnityEngine.EventSystems.EventSystem.current;
        // Pause, down to Sharing and into it (on the Twitter button); down past Facebook and save to disk to the recording
        // toggle, which Return turns on; Escape back to the level.
        Keys("{Escape}");
        StepUntil(() => game.InGamePauseMenu.IsOpen);
        Keys("{DownArrow}", "{DownArrow}", "{DownArrow}", "{Return}", "{DownArrow}", "{DownArrow}", "{DownArrow}");
        Assert.Equal("Gif Recording Toggle", events.currentSelectedGameObject.name);
        Keys("{Return}");
        Assert.True(GameServices.Get<SnapshotService>().GifRecording);
        Keys("{Escape}");
        StepUntil(() => !game.InGamePauseMenu.IsOpen && !GameManager.Instance.Paused);

        // A third of a second recorded; then the GIF shared to Twitter, whose server (on this machine) doesn't answer: the
        // share waits on.
        StepUntil(() => false, 20);
        Keys("{Escape}");
        StepUntil(() => game.InGamePauseMenu.IsOpen);
        Keys("{DownArrow}", "{DownArrow}", "{DownArrow}", "{Return}");
        Assert.Equal("Twitter Button", events.currentSelectedGameObject.name);
        var errors = new StringWriter();
        var standardError = Console.Error;
        Console.SetError(errors);
        try
        {
            Keys("{Return}");
            StepUntil(() => errors.ToString().Contains(" failed: "), 300);
        }
        finally
        {
            Console.SetError(standardError);
        }
        Assert.Contains("/image/auth/get_upload_url?", errors.ToString());
        var menu = UnityEngine.Object.FindObjectOfType<SpreadingMenu>();
        Assert.True(menu.Uploading());
        Assert.NotNull(UnityEngine.GameObject.Find("Uploading Screen"));

        // Escape cancels it (the upload screen hidden, the sharing panel back) and, as ever in play, closes the pause menu.
        Keys("{Escape}");
        Assert.False(menu.Uploading());
        Assert.Null(UnityEngine.GameObject.Find("Uploading Screen"));
        Assert.True(menu.transform.Find("Sharing Panel").gameObject.activeSelf);
        StepUntil(() => !GameManager.Instance.Paused);
        Assert.False(game.InGamePauseMenu.IsOpen);
    }

    [Fact]
    public void KeysInThePauseMenuConfirmARestartOfTheLevelAndThenAQuitToTheMenu()
    {
        var game = BootIntoKitchenStory();
        var level = game.CurrentLevel;

        // Goals is selected first; down to Restart, Return opens its confirmation, Return confirms.
        Keys("{Escape}");
        StepUntil(() => game.InGamePauseMenu.IsOpen);
        Keys("{DownArrow}", "{Return}");
        Assert.Equal("Confirm Restart", UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);
        Keys("{Return}");
        StepUntil(() => game.CurrentLevel != level && game.GameLogic.StateMachine.CurrentState == GameLogic.States.GamePlay && !GameManager.Instance.Paused);
        Assert.NotSame(level, game.CurrentLevel);
        Assert.False(game.InGamePauseMenu.IsOpen);
        Assert.False(GameManager.Instance.Paused);
        Assert.Equal(GameLogic.States.GamePlay, game.GameLogic.StateMachine.CurrentState);

        // Quit is the fifth button.
        Keys("{Escape}");
        StepUntil(() => game.InGamePauseMenu.IsOpen);
        Keys("{DownArrow}", "{DownArrow}", "{DownArrow}", "{DownArrow}", "{Return}", "{Return}");
        // The menu scene comes back on the calendar, the game unpaused.
        StepUntil(() => game.GameLogic.StateMachine.CurrentState == GameLogic.States.MainMenu
            && LTGame.MainMenuLogic.StateMachine.CurrentState == MainMenuStates.LevelSelect && !GameManager.Instance.Paused);
        Assert.Equal(GameLogic.States.MainMenu, game.GameLogic.StateMachine.CurrentState);
        Assert.Equal(MainMenuStates.LevelSelect, LTGame.MainMenuLogic.StateMachine.CurrentState);
        Assert.False(game.InGamePauseMenu.IsOpen);
        Assert.False(GameManager.Instance.Paused);
    }

    [Fact]
    public void InALevelOpenedFromTheStartTabCompletesAPartialCommandNameAndTheUpArrowWalksBackThroughTheLines()
    {
        OpenLevelFromTheConsole("openlevel Kitchen Story", GameLogic.States.GamePlay);
        var input = Host.Boot.Console.InputPanel;

        Host.Program.Feed("hel{Tab}");
        StepUntil(() => false, 4);
        Assert.Equal("help", input.Text);
        // The completed line runs; then the up arrow twice, on consecutive lines: two presses, two lines back.
        Host.Program.Feed("{Return}");
        Host.Program.Feed("{UpArrow}");
        Host.Program.Feed("{UpArrow}");
        StepUntil(() => false, 6);
        Assert.Equal("openlevel Kitchen Story", input.Text);
    }

    [Fact]
    public void InALevelOpenedByKeysAHeldArrowKeyBumpsTheBreadAndAHeldPivotKeyGripsItsCornerOnTheFloor()
    {
        var game = BootIntoKitchenStory(console: false);
        var bread = game.Bread;
        var topLeft = bread.GetCorner(BreadCorners.TopLeft);

        // Up held for half a second: the grounded bread is bumped ahead, as the camera looks.
        Host.Program.Feed("{UpArrow*30}");
        StepUntil(() => false, 31);
        var ahead = UnityEngine.Quaternion.Euler(0f, game.MainCamera.transform.eulerAngles.y, 0f) * UnityEngine.Vector3.forward;
        Assert.True(UnityEngine.Vector3.Dot(bread.rootRb.velocity, ahead) > 0f, "velocity " + bread.rootRb.velocity);
        // 1 (the top left corner's pivot) held: that corner, and only it, grips the floor under it; let go, it lets go.
        Host.Program.Feed("{Alpha1*10}");
        StepUntil(() => topLeft.attached, 10);
        Assert.True(topLeft.attached);
        Assert.Equal("Floor", topLeft.gripPoint.name);
        Assert.Equal(1, bread.corners.Count(corner => corner.attached));
        StepUntil(() => !topLeft.attached, 10);
        Assert.False(topLeft.attached);
    }

    [Fact]
    public void APivotKeyReboundByKeysInThePauseMenusControlsTabGripsInPlayAfterARestartAndTheOldKeyNoLonger()
    {
        var game = BootIntoKitchenStory(console: false);
        var traversal = Game.User[0].Input.Context<TraversalInputContext>();
        Assert.Equal(UnityEngine.KeyCode.Alpha1, traversal.KeyboardBindings.GetBinding(TraversalKeyBindings.Actions.PivotTL));

        // Pause, down to Settings and open it on the music volume; down past the sound volume, the video tab button, the
        // control scheme and the four grab keys to the top left pivot key; Return opens it to rebinding, Z is the new key.
        Keys("{Escape}");
        StepUntil(() => game.InGamePauseMenu.IsOpen);
        Keys("{DownArrow}", "{DownArrow}", "{Return}");
        Keys(Enumerable.Repeat("{DownArrow}", 8).ToArray());
        var selected = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.GetComponent<CustomisableKeyBindingButton>();
        Assert.Equal(TraversalKeyBindings.Actions.PivotTL, selected.TraversalAction);
        Keys("{Return}", "{Z}");
        Assert.Equal(UnityEngine.KeyCode.Z, traversal.KeyboardBindings.GetBinding(TraversalKeyBindings.Actions.PivotTL));
        Assert.Equal("Z", selected.LabelText.Text);

        // A new process on the same folder, into the level by keys: 1 held no longer grips the top left corner, Z does.
        game = BootIntoKitchenStory(newSaveFolder: false, console: false);
        Assert.Equal("Z", UnityEngine.PlayerPrefs.GetString("keyBindingTraversalPivotTL"));
        var topLeft = game.Bread.GetCorner(BreadCorners.TopLeft);
        Host.Program.Feed("{Alpha1*10}");
        StepUntil(() => topLeft.attached, 11);
        Assert.False(topLeft.attached);
        Host.Program.Feed("{Z*10}");
        StepUntil(() => topLeft.attached, 10);
        Assert.True(topLeft.attached);
    }

    [Fact]
    public void NoneLinesOnTheTitleAreFramesWithNoKeyAndLeaveItOnTheTitle()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "boot-tests-" + Guid.NewGuid().ToString("N")));
        EngineLoop.Reset();
        var game = Host.Boot.Start();
        StepUntil(() => InMainMenuTitle(game) && LTProgress.IsLoaded);

        Keys("{None}", "{None}", "{None}");
        StepUntil(() => false, 60);

        Assert.True(InMainMenuTitle(game));
    }

    [Fact]
    public void ThePauseMenusSettingsActivateTheSchemeChosenByKeysAndKeepAResolutionBloomAndGifRecordingForTheNextStart()
    {
        var game = BootIntoKitchenStory();
        var schemes = new System.Collections.Generic.List<ControlSchemes>();
        game.Player.ControlSelection.SchemeChanged += schemes.Add;

        // Pause, down to Settings and open it on the music volume; down past the sound volume and the graphics tab's button
        // to the control scheme, where right chooses the gamepad: it is activated, then (the next frame) the tab sets the
        // scheme its getter answers on a desktop, keyboard and mouse.
        Keys("{Escape}");
        StepUntil(() => game.InGamePauseMenu.IsOpen);
        Keys("{DownArrow}", "{DownArrow}", "{Return}", "{DownArrow}", "{DownArrow}", "{DownArrow}", "{RightArrow}");
        Host.Program.Step();
        Assert.Equal(new[] { ControlSchemes.Gamepad, ControlSchemes.KeyboardAndMouse }, schemes);
        // Up to the graphics tab's button, whose Return opens the video tab; down to Apply Resolution and Return; down past the
        // windowed toggle, the quality selectors, SSAO and anti-aliasing to bloom, which Return turns off; down past depth of
        // field, vsync, fast shaders and dynamic quality to GIF recording, which Return turns on.
        Keys("{UpArrow}", "{Return}", "{DownArrow}", "{DownArrow}", "{Return}");
        Keys(Enumerable.Repeat("{DownArrow}", 6).Append("{Return}").Concat(Enumerable.Repeat("{DownArrow}", 5)).ToArray());
        Assert.Equal("gifRecordToggle", UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);
        Keys("{Return}");

        // A new process on the same folder: the preferences hold the screen's resolution and bloom off (and vsync still on,
        // which the shown tab's toggle reads back), and the snapshot service starts recording GIFs.
        EngineLoop.Reset();
        var saved = File.ReadAllLines(Path.Combine(UnityEngine.Application.persistentDataPath, "PlayerPrefs.txt"));
        Assert.Contains("i\tpreferred_resolution_width\t1920", saved);
        Assert.Contains("i\tpreferred_resolution_height\t1080", saved);
        Assert.Contains("i\tbloom_enabled\t0", saved);
        Assert.Contains("i\tGifRecordSetting\t1", saved);
        game = Host.Boot.Start();
        StepUntil(() => InMainMenuTitle(game));
        Assert.False(Preferences.BloomEnabled);
        Assert.True(Preferences.VSyncEnabled);
        Assert.True(GameServices.Get<SnapshotService>().GifRecording);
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

    [Fact]
    public void AClearedStoryLevelsSavedGradeShowsOnItsCalendarDayAfterARestart()
    {
        var game = BootIntoKitchenStory();
        Host.Program.Feed("setcoverage 100");
        StepUntil(() => game.GameLogic.StateMachine.CurrentState == GameLogic.States.GameEnd);
        Assert.Equal(GameLogic.States.GameEnd, game.GameLogic.StateMachine.CurrentState);

        // A new process on the same save folder: the menu reads the save back and the calendar shows it.
        EngineLoop.Reset();
        MainMenuState.SelectedMode = LTGameMode.Story;
        game = Host.Boot.Start();
        StepUntil(() => InMainMenuTitle(game) && LTProgress.IsLoaded);
        ReturnFromTheTitleToTheCalendar();
        var calendar = LTGame.MainMenuLogic.Data.CalendarController;
        StepUntil(() => calendar.DayUIByWeekday(CalendarWeekdays.Monday) != null);

        var kitchen = calendar.DayUIByWeekday(CalendarWeekdays.Monday);
        Assert.NotNull(kitchen);
        Assert.Equal(LTVenue.Kitchen, kitchen.Venue);
        var grade = kitchen.GetComponentsInChildren<UITextUnlocalized>(true).Single(l => l.name == "bestScoreRatingValue");
        Assert.True(grade.gameObject.activeInHierarchy);
        Assert.Equal("A", grade.Text);
    }

    [Fact]
    public void AfterTheTutorialsEndScreenTheStoryEndScreensReturnGoesOnAndItsArrowsReachReplayAndMainMenu()
    {
        // A new save: the start magnet plays the tutorial, won by its heat; Return on its end screen goes to the calendar.
        var game = BootToTheFridge();
        Func<GameLogic.States, bool> inState = state => game.GameLogic.StateMachine.CurrentState == state;
        Func<UnityEngine.GameObject> selected = () => UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        Keys("{Return}");
        StepUntil(() => inState(GameLogic.States.TutorialEnd) && selected() != null, 1800);
        Keys("{Return}");
        StepUntil(() => inState(GameLogic.States.MainMenu));
        Assert.Equal(MainMenuStates.LevelSelect, LTGame.MainMenuLogic.StateMachine.CurrentState);

        // The kitchen from the calendar, won by its heat: its end screen, not the tutorial's, takes the keys.
        var screen = game.StoryEndLevelController.GetComponentInChildren<StoryEndScreen>(true);
        Action win = () =>
        {
            StepUntil(() => inState(GameLogic.States.GamePlay));
            StepUntil(() => inState(GameLogic.States.GameEnd), 1800);
            StepUntil(() => selected() != null);
            Assert.Equal(screen.NextLevelButton.gameObject, selected());
        };
        Keys("{UpArrow}", "{UpArrow}", "{Return}");
        win();
        Keys("{Return}");
        StepUntil(() => inState(GameLogic.States.LevelIntro));
        Assert.Equal(LTVenue.Lounge, game.CurrentLevel.Venue);

        // Left of next level, main menu; left of that, replay, which replays the lounge.
        win();
        Keys("{LeftArrow}");
        Assert.Equal(screen.MainMenuButton.gameObject, selected());
        Keys("{LeftArrow}", "{Return}");
        StepUntil(() => inState(GameLogic.States.GamePlay));
        Assert.Equal(LTVenue.Lounge, game.CurrentLevel.Venue);
        win();
        Keys("{LeftArrow}", "{Return}");
        StepUntil(() => inState(GameLogic.States.MainMenu));
        Assert.Equal(MainMenuStates.LevelSelect, LTGame.MainMenuLogic.StateMachine.CurrentState);
    }

    [Fact]
    public void AStoryLevelWhoseBreadBecomesInedibleIsLostAndShowsTheLoseScreen()
    {
        var game = BootIntoKitchenStory();
        // What a burning or hurting bread comes to: its hurt controller tells the game it is inedible.
        game.Bread.health.edibility.Percent = 0f;
        StepUntil(() => game.GameLogic.StateMachine.CurrentState == GameLogic.States.GameEnd);

        Assert.Equal(GameLogic.States.GameEnd, game.GameLogic.StateMachine.CurrentState);
        Assert.False(GameManager.Instance.inGame);
        var title = game.StoryEndLevelController.GetComponentInChildren<StoryEndScreen>(true).Title;
        StepUntil(() => title.LoseGo.activeInHierarchy, 300);
        Assert.True(title.LoseGo.activeInHierarchy);
        Assert.False(title.WinGo.activeSelf);
        Assert.True(LTProgress.HasLevelBeenPlayed(LTGameMode.Story, LTVenue.Kitchen));
        Assert.False(LTProgress.HasLevelBeenCleared(LTVenue.Kitchen, LTGameMode.Story));
    }

    [Fact]
    public void TheSpawnerServicePutsEntitiesAtTheirPlaceUnderOneSpawnedEntitiesObject()
    {
        var game = BootIntoKitchenStory();
        var prefab = new UnityEngine.GameObject("Crumb");
        var entity = GameServices.Get<SpawnerService>().Spawn(prefab, new UnityEngine.Vector3(1f, 2f, 3f), UnityEngine.Quaternion.identity);

        Assert.Equal("Spawned Entities", entity.transform.parent.name);
        Assert.Equal(new UnityEngine.Vector3(1f, 2f, 3f), entity.transform.position);
        Assert.Same(entity.transform.parent, GameServices.Get<SpawnerService>().Spawn(prefab, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity).transform.parent);
    }

    [Fact]
    public void ThePetrolStationsExplosionEndsItsStoryLevelWonAfterItsDelay()
    {
        OpenLevelFromTheConsole("openlevel PetrolStation Story", GameLogic.States.GamePlay);
        var game = LTGame.Instance;
        // The explosion object the petrol station's set piece activates once the spilt petrol is lit.
        var explosion = new UnityEngine.GameObject("Petrol Station Explosion");
        explosion.SetActive(false);
        explosion.transform.SetParent(game.CurrentLevel.transform);
        Host.Boot.Set(explosion.AddComponent<PetrolStationExplosion>(), "_delayBeforeEndPopUp", 1f);
        explosion.SetActive(true);
        StepUntil(() => false, 30);
        Assert.Equal(GameLogic.States.GamePlay, game.GameLogic.StateMachine.CurrentState);
        Assert.False(GameManager.Instance.ShowControlOverlays);

        StepUntil(() => game.GameLogic.StateMachine.CurrentState == GameLogic.States.GameEnd, 120);
        Assert.Equal(GameLogic.States.GameEnd, game.GameLogic.StateMachine.CurrentState);
        Assert.True(game.Bread.health.HasMinimumCoverageToFinishLevel);
        LTProgress.Load();
        Assert.True(LTProgress.HasLevelBeenCleared(LTVenue.PetrolStation, LTGameMode.Story));
    }

    [Fact]
    public void TheGamesContextsHoldInTheMenuOnItsLevelSelectAndInPlay()
    {
        var game = BootToTheFridge();
        var menu = Game.Context.Get<ZenriVik.Contexts.MainMenuContext>();
        var levelSelect = Game.Context.Get<ZenriVik.Contexts.LevelSelectScreenContext>();
        var inGame = Game.Context.Get<ZenriVik.Contexts.InGameContext>();
        Assert.True(menu.IsValid);
        Assert.False(levelSelect.IsValid);
        Assert.False(inGame.IsValid);
        int menuLeft = 0, playEntered = 0;
        menu.Disabled += () => menuLeft++;
        inGame.Enabled += () => playEntered++;

        LTGame.MainMenuLogic.StateMachine.Goto(MainMenuStates.LevelSelect);
        Host.Program.Step();
        Assert.True(levelSelect.IsValid);
        Host.Program.Feed("`");
        Host.Program.Feed("openlevel Kitchen Story");
        StepUntil(() => game.GameLogic.StateMachine.CurrentState == GameLogic.States.GamePlay);
        Host.Program.Step();

        Assert.True(inGame.IsValid);
        Assert.False(menu.IsValid);
        Assert.False(levelSelect.IsValid);
        Assert.Equal(1, menuLeft);
        Assert.Equal(1, playEntered);
    }

    [Fact]
    public void DraggingTheMouseTurnsTheBreadsCameraAndLetGoTheLookAroundComesBack()
    {
        var game = BootIntoKitchenStory();
        // A level's mouse camera control (the boot scene's copies are the settings tab's references).
        var control = new UnityEngine.GameObject("Mouse Camera Control");
        control.SetActive(false);
        var mouse = control.AddComponent<MouseCameraControl>();
        mouse.target = game.Bread.transform;
        Host.Boot.Set(mouse, "_minSensitivityMultiplier", 0.5f);
        Host.Boot.Set(mouse, "_maxSensitivityMultiplier", 2f);
        control.SetActive(true);
        var play = game.Bread.Camera.PlayCamera;
        var look = (PivotCameraModifier)game.Bread.Camera.LookAroundCamera;
        float yaw = play.angleX;
        Action<int> drag = button =>
        {
            InputFeed.MouseButton(button, true);
            for (int i = 0; i < 10; i++)
            {
                InputFeed.MousePosition += new UnityEngine.Vector3(20f, 10f, 0f);
                Host.Program.Step();
            }
            InputFeed.MouseButton(button, false);
        };

        drag(2);
        Assert.True(look.Yaw > 0f && look.Pitch < 0f);
        Assert.Equal(yaw, play.angleX);
        Host.Program.Step();
        Host.Program.Step();
        Assert.Equal(0f, look.Yaw);
        Assert.Equal(0f, look.Pitch);
        drag(1);
        Assert.True(play.angleX > yaw);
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

    /// <summary>
    /// Boots with a fresh save folder (or, restarting, the same one) as a player who has played the tutorial, and types
    /// Return on the title, on the fridge's start magnet and on the mode select's story magnet: the menu shows the calendar.
    /// </summary>
    private static LTGame KeysToTheCalendar(string saveFolder = null)
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saveFolder ?? Path.Combine(Path.GetTempPath(), "boot-tests-" + Guid.NewGuid().ToString("N")));
        EngineLoop.Reset();
        // As a new process starts: the story mode is the one selected (an earlier test's menu may have left another).
        MainMenuState.SelectedMode = LTGameMode.Story;
        var game = Host.Boot.Start();
        StepUntil(() => InMainMenuTitle(game) && LTProgress.IsLoaded);
        // The fridge's start magnet leads to the mode select, not the tutorial.
        LTProgress.OnTutorialCompleted();
        ReturnFromTheTitleToTheCalendar();
        return game;
    }

    private static void ReturnFromTheTitleToTheCalendar()
    {
        var menu = LTGame.MainMenuLogic;
        foreach (var next in new[] { MainMenuStates.Community, MainMenuStates.ModeSelect, MainMenuStates.LevelSelect })
        {
            Host.Program.Feed("{Return}");
            StepUntil(() => menu.StateMachine.CurrentState == next);
            Assert.Equal(next, menu.StateMachine.CurrentState);
        }
    }

    private static LTGame BootIntoKitchenStory(bool newSaveFolder = true, bool console = true)
    {
        var game = KeysToTheCalendar(newSaveFolder ? null : Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH"));
        // From no day, up goes to the second row's first day (Friday), up again to Monday: the kitchen.
        Keys("{UpArrow}", "{UpArrow}", "{Return}");
        StepUntil(() => game.GameLogic.StateMachine.CurrentState == GameLogic.States.GamePlay);
        Assert.Equal(GameLogic.States.GamePlay, game.GameLogic.StateMachine.CurrentState);
        if (console)
        {
            // The console open for the test's commands.
            Host.Program.Feed("`");
            StepUntil(() => Host.Boot.Console.Visible);
        }
        return game;
    }

    internal static void StepUntil(Func<bool> done, int frames = 1200)
    {
        for (int frame = 0; frame < frames && !done(); frame++)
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
