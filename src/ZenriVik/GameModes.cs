/*
 * Holds the game mode assets listed in the inspector and indexes them by mode type at Awake.
 * Lookups by type, by type and venue, or for the current session's level all read from that
 * dictionary and return null for an unknown type. Get searches the list itself for a mode of a
 * given class. Enumerating yields each indexed mode.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace ZenriVik
{
public class GameModes : MonoBehaviour, IEnumerable<IGameMode>
{
    public List<GameModeAsset> Declerations;
    private Dictionary<LTGameMode, IGameMode> m_gameModesByType = new Dictionary<LTGameMode, IGameMode>();
    
    IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public LevelAsset this[LTGameMode modeType, LTVenue venue] {
        get
        {
            var gameMode = this[modeType];
            // Returns null when the mode type is not indexed; otherwise the chosen mode resolves
            // the venue.
            return gameMode != null
                ? gameMode.ByVenue(venue)
                : null;
        }
    }

    public IGameMode this[LTGameMode modeType]
    {
        get
        {
            IGameMode gameMode;
            return m_gameModesByType.TryGetValue(modeType, out gameMode)
                ? gameMode
                : null;
        }
    }


    public IEnumerable<LevelAsset> Levels(LTGameMode mode)
    {
        return this[mode].Levels;
    }

    public LevelAsset CurrentLevel 
    {
        get 
        {
            // Reads the current session's level, so the game instance and its session must exist.
            return this[LTGame.Instance.Session.Level.GameMode, 
            LTGame.Instance.Session.Level.LTVenue];
        }
    }
    public IGameMode Current 
    {
        get 
        {
            return this[LTGame.Instance.Session.Level.GameMode];
        }
    }

    private void Awake()
    {
        if (Declerations != null)
        {
            foreach (var asset in Declerations)
            {
                // Dictionary.Add throws on a second asset with the same mode type, so each type
                // may be declared only once.
                m_gameModesByType.Add(asset.GameMode, asset);
            }
        }
    }

    public TMode Get<TMode>() where TMode : class, IGameMode
    {
        // Returns the first declared asset of the requested class, searching the list rather than
        // the dictionary, so it works even before Awake.
        var decleration = Declerations.Find(asset => asset is TMode);

        return decleration != null
                ? decleration as TMode
                : null;
    }

    public IEnumerator<IGameMode> GetEnumerator()
    {
        return m_gameModesByType.Select(gameMode => gameMode.Value).GetEnumerator();
    }
}

}
