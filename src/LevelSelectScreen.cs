/*
 * Declares the state-machine signals for the level select flow and a screen that sends
 * StartLevelSignal to the game logic when a level is picked.
 */
using Engine.Systems.FSM;
using ZenriVik;
using UnityEngine;

public class ChooseBreadRequested : IStateSignal
{}

public class CalendarDayClickedSignal : IStateSignal
{
    public readonly CalendarWeekdays Day;
    public CalendarDayClickedSignal(CalendarWeekdays day)
    {
        Day = day;
    }
}

/// <summary>
/// Carries the venue and game mode chosen for the level; both are fixed at construction.
/// </summary>
public class StartLevelSignal : IStateSignal
{
    public readonly LTVenue Venue;
    public readonly LTGameMode Mode;
    
    public StartLevelSignal(LTVenue venue, LTGameMode mode)
    {
        Venue = venue;
        Mode = mode;
    }
}

public class LevelStartedSignal : IStateSignal
{}

public class LevelSelectScreen : MonoBehaviour, IUIScreen
{
    public void InitScreen()
    {}

    public void ReturnToMenu()
    {}

    public void StartLevel(LTVenue venue, LTGameMode mode)
    {
        LTGame.Instance.GameLogic.SendSignal(new StartLevelSignal(venue, mode));
    }

    void Update()
    {
        // Escape is routed to ReturnToMenu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ReturnToMenu();
        }
    }
}
