using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenriVik
{
    /// <summary>
    /// A game mode: its levels by venue and the game states it plays in.
    /// </summary>
    public interface IGameMode
    {
        LTGameMode GameMode { get; }
        GameLogic.States IntroState { get; }
        GameLogic.States PlayState { get; }
        IEnumerable<LevelAsset> Levels { get; }
        Type LevelType { get; }
        Color Color { get; }
        InteractableCalendarDayUI DayUI { get; }
        GameObject BreadDisplayUI { get; }
        LTVenue UnlockOnStoryLevelCompleted { get; }

        LevelAsset ByVenue(LTVenue venue);
    }
}
