/*
 * Defines the base asset each game mode derives from: inspector-set intro and play states,
 * calendar day UI, bread display, a venue to unlock and a color, all exposed read-only, plus
 * abstract level lookups. The generic subclass stores a typed level list and implements those
 * lookups, so code holding only the base type can find levels by venue and learn the level class.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace ZenriVik
{
    /// <summary>
    /// The non-generic base lets modes with different level classes be handled through one type.
    /// </summary>
    public abstract class GameModeAsset : ScriptableObject, IGameMode
    {
        [SerializeField]
        private GameLogic.States _playState = GameLogic.States.GamePlay;
        [SerializeField]
        private GameLogic.States _introState = GameLogic.States.LevelIntro;
        [SerializeField]
        private InteractableCalendarDayUI _dayUI;
        [SerializeField]
        private GameObject _breadDisplayUI;
        [SerializeField]
        private LTVenue _unlockOnStoryLevelCompleted;
        [SerializeField]
        private Color _color;

        public GameLogic.States PlayState
        {
            get
            {
                return _playState;
            }
        }

        public Color Color
        {
            get
            {
                return _color;
            }
        }

        public GameLogic.States IntroState
        {
            get
            {
                return _introState;
            }
        }

        public InteractableCalendarDayUI DayUI
        {
            get
            {
                return _dayUI;
            }
        }

        public GameObject BreadDisplayUI
        {
            get
            {
                return _breadDisplayUI;
            }
        }

        public LTVenue UnlockOnStoryLevelCompleted
        {
            get
            {
                return _unlockOnStoryLevelCompleted;
            }
        }

        public abstract LTGameMode GameMode { get; }
        /// <summary>
        /// Returns the level for a venue, or null when none matches.
        /// </summary>
        public abstract LevelAsset ByVenue(LTVenue venue);
        public abstract IEnumerable<LevelAsset> Levels { get; }
        public abstract Type LevelType { get; }
    }

    [Serializable]
    public abstract class GameModeAsset<TLevel> : GameModeAsset where TLevel: LevelAsset
    {
        /// <summary>
        /// Order matters, because lookups return the first level whose venue matches.
        /// </summary>
        [SerializeField]
        private List<TLevel> _levels;
        private LTGameMode m_gameMode;

        /// <summary>
        /// Get level by venue.
        /// </summary>
        /// <returns>The level.</returns>
        /// <param name="venue">Venue.</param>
        public TLevel this[LTVenue venue]
        {
            get
            {
                // Same lookup as ByVenue but typed as TLevel, so callers need no cast.
                return _levels.Find(asset => asset.Venue == venue);
            }
        }

        public override LevelAsset ByVenue(LTVenue venue)
        {
            return _levels.Find(asset => asset.Venue == venue);
        }

        /// <summary>
        /// Enumerate all venues
        /// </summary>
        public override IEnumerable<LevelAsset> Levels
        {
            get
            {
                // Cast is lazy, so each enumeration reads the current list.
                return _levels.Cast<LevelAsset>();
            }
        }

        public override Type LevelType
        {
            // Lets callers holding the base type find the concrete level class.
            get { return typeof(TLevel); }
        }
    }
}
