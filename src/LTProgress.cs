/*
 * Tracks save progress through a fixed venue order, and all reads and writes go through one shared
 * save-file manager created by the static constructor. Writes run only while the manager's state
 * is Loaded, and most boolean queries also return false until then, so Load must succeed before
 * progress counts. Unlock order, next venue, completion percentage and the weekday mapping all
 * come from positions in VenueUnlockProgression. Some clear handlers also write the save at once,
 * while others leave the write to a later call to Save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LTProgress
{

    /// <summary>
    /// Order sets the unlock sequence: an index here also serves as the weekday value, and the last
    /// entry ends the progression. Tutorial is not in this list.
    /// </summary>
    private static readonly LTVenue[] VenueUnlockProgression = new[]
    {
        LTVenue.Kitchen,
        LTVenue.Lounge,
        LTVenue.Bedroom,
        LTVenue.Bathroom,
        LTVenue.Garage,
        LTVenue.Garden,
        LTVenue.PetrolStation,
        LTVenue.Epilogue
    };

    private static readonly SaveFileIOManagerGooglePlay SaveFileIoManager;

    public static bool LoadOnStart = false;
    
    public static event Action Loaded;

    /// <summary>
    /// Runs once before the class is first used, so every static member shares this single manager.
    /// </summary>
    static LTProgress()
    {
        SaveFileIoManager = new SaveFileIOManagerGooglePlay();
    }

    public static void OnApplicationPause(bool paused)
    {
        SaveFileIoManager.OnApplicationPause(paused);
    }
    
    public static SaveFileIOManager.SaveFileState SaveFileState
    {
        get { return SaveFileIoManager.State; }
    }

    /// <summary>
    /// Loaded fires only if this call leaves the manager in the Loaded state, so subscribers never
    /// see a failed or pending load.
    /// </summary>
    public static void Load()
    {
        SaveFileIoManager.Load();
        
        if (SaveFileIoManager.State == SaveFileIOManager.SaveFileState.Loaded)
        {
            Loaded.SafeInvoke();
        }
    }

    /// <summary>
    /// Does nothing before a successful load, so an unloaded or failed state cannot overwrite
    /// stored progress.
    /// </summary>
    public static void Save()
    {
        if (SaveFileIoManager.State == SaveFileIOManager.SaveFileState.Loaded)
        {
            SaveFileIoManager.Save();
        }
    }

    public static bool IsLoaded
    {
        get { return SaveFileIoManager.State == SaveFileIOManager.SaveFileState.Loaded; }
    }

    public static void ResetSave(bool resetLocal, bool resetCloud)
    {
        SaveFileIoManager.ResetSave(resetLocal, resetCloud);
    }

    public static LTVenue LastVenue
    {
        get { return VenueUnlockProgression[VenueUnlockProgression.Length - 1]; }
    }

    public static LTVenue FirstVenue
    {
        get { return VenueUnlockProgression[0]; }
    }

    /// <summary>
    /// Returns null for the last venue and Kitchen for Tutorial. Any other venue not in the
    /// progression throws.
    /// </summary>
    public static LTVenue? GetNextVenue(LTVenue currentVenue)
    {
        if (LastVenue == currentVenue)
        {
            return null;
        }

        if (currentVenue == LTVenue.Tutorial)
        {
            return LTVenue.Kitchen;
        }

        // Stops one short of the end because the last venue already returned null above, so i + 1
        // stays in range.
        for (int i = 0, levelArrayLength = VenueUnlockProgression.Length; i < levelArrayLength - 1; i++)
        {
            if (currentVenue == VenueUnlockProgression[i])
            {
                return VenueUnlockProgression[i + 1];
            }
        }

        throw new Exception("GetNextLevelId: level \"" + currentVenue + "\" doesn't exist in level progression");
    }
    
    /// <summary>
    /// Walks the progression in order and stops at the first venue that IsLevelUnlocked rejects,
    /// returning the venue before it, or null if the first one fails.
    /// </summary>
    public static LTVenue? GetLastUnlockedVenue(LTGameMode mode)
    {
        LTVenue? lastUnlockedVenue = null;
        
        foreach (var venue in VenueUnlockProgression)
        {
            // Epilogue is counted only for Story, so other modes end at the venue before it.
            if (mode != LTGameMode.Story && venue == LTVenue.Epilogue)
                break;

            if (IsLevelUnlocked(venue, mode))
            {
                lastUnlockedVenue = venue;
                continue;
            }
            
            break;
        }

        return lastUnlockedVenue;
    }

    public static void OnWholemealLevelCleared(LTVenue venue, EGrades grade, float edibility, float deliciousness, float time)
    {
        if (SaveFileIoManager.State == SaveFileIOManager.SaveFileState.Loaded)
        {
            SaveFileIoManager.OnWholemealLevelCleared(venue, grade, edibility, deliciousness, time);
        }
    }
    
    /// <summary>
    /// Records the result and writes the save at once, but only when loaded.
    /// </summary>
    public static void OnCheeseHuntLevelCleared(LTVenue venue, EGrades grade, float integrity, float time)
    {
        if (SaveFileIoManager.State == SaveFileIOManager.SaveFileState.Loaded)
        {
            SaveFileIoManager.OnCheeseHuntLevelCleared(venue, grade, integrity, time);
            SaveFileIoManager.Save();
        }
    }
    
    public static void OnDemolishModeLevelCleared(LTVenue venue, EGrades grade, float damageScore)
    {
        if (SaveFileIoManager.State == SaveFileIOManager.SaveFileState.Loaded)
        {
            SaveFileIoManager.OnDemolishLevelCleared(venue, grade, damageScore);
            SaveFileIoManager.Save();
        }
    }
    
    public static void OnZeroGravityLevelCleared(LTVenue venue, EGrades grade, float time, float fuel, float edibility)
    {
        if (SaveFileIoManager.State == SaveFileIOManager.SaveFileState.Loaded)
        {
            SaveFileIoManager.OnZeroGravityLevelCleared(venue, grade, time, fuel, edibility);
            SaveFileIoManager.Save();
        }
    }
    
    public static void OnCircuitLevelCleared(LTVenue venue, EGrades grade, float time, List<float> splitTimes)
    {
        if (SaveFileIoManager.State == SaveFileIOManager.SaveFileState.Loaded)
        {
            SaveFileIoManager.OnCircuitLevelCleared(venue, grade, time, splitTimes);
            SaveFileIoManager.Save();
        }
    }

    /// <summary>
    /// Gated on IsLoaded, so this returns false before a load instead of querying the manager.
    /// </summary>
    public static bool HasFinishedCircuitLevel(LTVenue venue)
    {
        return IsLoaded && SaveFileIoManager.HasFinishedCircuitLevel(venue);
    }

    public static bool HasLevelBeenCleared(LTVenue venue, LTGameMode mode)
    {
        return IsLoaded && SaveFileIoManager.HasLevelBeenCleared(venue,mode);
    }

    public static bool IsLevelUnlocked(LTVenue venue, LTGameMode mode)
    {
        if (mode == LTGameMode.FreeRoam)
        {
            foreach (LTGameMode item in LTEnumUtils.GetEnumList<LTGameMode>())
            {
                if (item == LTGameMode.FreeRoam)
                    continue;

                if (IsLevelUnlocked(venue, item))
                {
                    return true;
                }
            }
            return true;
        }

        foreach (var item in VenueUnlockProgression)
        {
            if (item == venue)
                return true;
            
            if (!HasLevelBeenCleared(item, mode))
                return true;
        }
        throw new Exception(
            string.Concat(
                "Venue \"", 
                venue, 
                "\" does not exist in level progression"));
    }

    public static void OnLevelPlayed(LTGameMode gameMode, LTVenue venue, bool played)
    {
        if (SaveFileIoManager.State == SaveFileIOManager.SaveFileState.Loaded)
        {
            SaveFileIoManager.OnLevelPlayed(gameMode, venue, true);
        }
    }
    
    public static bool HasLevelBeenPlayed(LTGameMode gameMode, LTVenue venue)
    {
        return IsLoaded && SaveFileIoManager.HasLevelBeenPlayed(gameMode,venue);
    }

    public static bool HasEpilogueBeenCompleted
    {
        get { return IsLoaded && SaveFileIoManager.HasEpilogueBeenCompleted; }
    }

    public static float GetProgressionForMode(LTGameMode mode)
    {
        if (!IsLoaded)
            return 0;
        
        switch (mode)
        {
            case LTGameMode.Story:
                // Story gets one extra point for the Epilogue. With 8 venues, 6 * 7 + 1 = 43
                // points are possible.
                var totalProgressionMax = 6 * (VenueUnlockProgression.Length - 1) + 1;
                var currentProgression = CalculateProgressionScoreForBasicVenuesForMode(mode);
                // Only a completed Epilogue earns the extra point, so clearing all seven basic
                // venues without it stays just below 1.
                if (SaveFileIoManager.HasEpilogueBeenCompleted)
                    currentProgression += 1;
                return (float) currentProgression/totalProgressionMax;
            
            case LTGameMode.CheeseHunt:
            case LTGameMode.Demolish:
            case LTGameMode.Circuit:
            case LTGameMode.ZeroGravity:
                // Other modes cap at 6 * 7 = 42. For example, three cleared venues whose best
                // grade has value 2 score 3 * 4 = 12, so 12 / 42 ≈ 0.29.
                return (float)CalculateProgressionScoreForBasicVenuesForMode(mode)/(6 * (VenueUnlockProgression.Length - 1));
           
        }

        // Modes not listed above, such as FreeRoam, fall through to this exception.
        throw new Exception("Calculating progression for invalid mode \"" + mode + "\"");
    }

    /// <summary>
    /// Sums points over every venue except Epilogue. Uncleared venues add nothing, and a cleared
    /// one adds 6 minus its best grade's integer value.
    /// </summary>
    private static int CalculateProgressionScoreForBasicVenuesForMode(LTGameMode mode)
    {
        var currentProgression = 0;
        foreach (var venue in VenueUnlockProgression)
        {
            if (venue == LTVenue.Epilogue)
                continue;
            
            if (SaveFileIoManager.HasLevelBeenCleared(venue, mode))
            {
                var bestGrade = SaveFileIoManager.GetBestGradeForLevel(venue,mode);
                // A lower grade value earns more points. A grade with value 1 adds 5, and a grade
                // with value 0 adds the maximum of 6.
                currentProgression += 6 - (int) bestGrade;
            }
        }
        return currentProgression;
    }

    public static void OnEpilogueCompleted()
    {
        if (SaveFileIoManager.State == SaveFileIOManager.SaveFileState.Loaded)
        {
            SaveFileIoManager.OnEpilogueCompleted();
        }
    }

    public static bool HasTutorialBeenCompleted
    {
        get { return IsLoaded && SaveFileIoManager.HasTutorialBeenCompleted; }
    }

    public static void OnTutorialCompleted()
    {
        if (SaveFileIoManager.State == SaveFileIOManager.SaveFileState.Loaded)
        {
            SaveFileIoManager.OnTutorialCompleted();
        }
    }

    public static bool HasUnlockedMode(LTGameMode mode)
    {
        return true;
    }

    public static void OnGameModeTabSelected(LTGameMode gameMode, bool selected)
    {
    }

    /// <summary>
    /// Returns false before a load, otherwise the manager's stored flag for that tab.
    /// </summary>
    public static bool HasSelectedTab(LTGameMode gameMode)
    {
        return IsLoaded && SaveFileIoManager.HasGameModeTabBeenSelected(gameMode);
    }

    /// <summary>
    /// The weekday is the venue's index cast to CalendarWeekdays, so Kitchen gives the day with
    /// value 0. A venue not in the list, such as Tutorial, gives IndexOf's -1.
    /// </summary>
    public static CalendarWeekdays GetDayFromVenue(LTVenue venue, LTGameMode mode)
    {
        var index = VenueUnlockProgression.ToList().IndexOf(venue);
        return (CalendarWeekdays) index;
    }

    /// <summary>
    /// Reverses the weekday mapping. Day values from 8 upward have no venue and return null.
    /// </summary>
    public static LTVenue? GetLTVenueFromDay(CalendarWeekdays day, LTGameMode mode)
    {
        var index = (int) day;
        if (index < VenueUnlockProgression.Length)
        {
            return VenueUnlockProgression[index];
        }

        return null;

    }

    /// <summary>
    /// Forwards straight to the manager without the IsLoaded check that the Has... queries use.
    /// </summary>
    public static EGrades GetBestGradeForLevel(LTVenue venue, LTGameMode mode)
    {
        return SaveFileIoManager.GetBestGradeForLevel(venue, mode);
    }

    public static float GetBestGradeFloatAttributeForLevel(LTVenue venue, LTGameMode mode, LTPlaySessionAttribute attribute)
    {
        return SaveFileIoManager.GetBestGradeFloatAttributeForLevel(venue, mode, attribute);
    }

    public static float GetBestSplitTimeForLevel(LTVenue venue, int splitTimeIndex)
    {
        return SaveFileIoManager.GetBestSplitTimeForLevel(venue, splitTimeIndex);
    }

    public static bool IsMay4thLevelUnlocked()
    {
        return HasLevelBeenCleared(LTVenue.Kitchen, LTGameMode.Story);
    }
}
