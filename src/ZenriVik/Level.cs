/*
 * Shared level data: GameType pairs a bread type with a game mode, and LevelAsset holds the venue,
 * scene, playlist, par time and leaderboard names that mode-specific level assets inherit.
 */
using System;
using UnityEngine;

namespace ZenriVik
{
    [Serializable]
    public class GameType
    {
        public BreadTypes BreadType;
        public GameModes GameMode;
    }

    [Serializable]
    public class LevelAsset : ScriptableObject
    {
        public LTVenue Venue;

        [HideInInspector]
        public string SceneName;

        [HideInInspector]
        public string ScenePath;

        public PlaylistAsset MusicPlaylist;

        /// <summary>
        /// The BeatParTime methods of derived levels pass at or under this value.
        /// </summary>
        public float ScoreParTimeInSeconds;

        public string LeaderboardName;
        public string GooglePlayLeaderboardID;
        public string GooglePlayLeaderboardIDDebug;
    }
}
