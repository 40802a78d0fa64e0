/*
 * Keeps a player's progress as three flat dictionaries of ints, floats and bools, keyed by strings
 * built from venue, game mode and attribute names, and turns them to and from JSON through
 * SerializingSkeleton. Loading from JSON or a skeleton replaces missing dictionaries with empty
 * ones. It then runs one integrity pass per game mode that fills missing floats for each recorded
 * grade and resets unreadable grades to E. The On...Cleared methods record results, keeping a best
 * grade with the factors from that run and, separately, a best time. Getters read these back and
 * throw or return -1 for levels not yet recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenriVik;
using Newtonsoft.Json;
using Steamworks;
using UnityEngine;

public class SaveFileVersion3
{
    /// <summary>
    /// Creates an empty Save File
    /// WARNING This constructor does not ensure the save file is valid
    /// </summary>
    public SaveFileVersion3()
    {
        // Starts with no keys, so every level reads as unrecorded and no completion flags are set;
        // the version 2 conversion builds on this.
        _integers = new Dictionary<string, int>();
        _floats = new Dictionary<string, float>();
        _bools = new Dictionary<string, bool>();
    }

    /// <summary>
    /// Creates a save file from a serialized form, ensuring integrity.
    /// </summary>
    public SaveFileVersion3(string saveString)
    {
        // If deserialization yields null, CheckNull substitutes an empty skeleton whose three
        // fields are null, so the next three lines each fall back to an empty dictionary.
        SerializingSkeleton deserialized = CheckNull(JsonConvert.DeserializeObject<SerializingSkeleton>(saveString), "Save Data");

        _integers = CheckNull(deserialized.Integers, "Integers Dictionary");
        _floats = CheckNull(deserialized.Floats, "Floats Dictionary");
        _bools = CheckNull(deserialized.Bools, "Bools Dictionary");

        // Each pass only touches keys for its own mode, so their order does not matter; all five
        // run so every grade recorded under a listed venue gets its floats.
        EnsureIntegrityOfStoryModeData();
        EnsureIntegrityOfCheeseHuntModeData();
        EnsureIntegrityOfDemolishModeData();
        EnsureIntegrityOfCircuitModeData();
        EnsureIntegrityOfZeroGravityModeData();
    }

    /// <summary>
    /// Creates a save file from an already deserialized object. Makes sure it is valid, fixing if needed.
    /// </summary>
    public SaveFileVersion3(SerializingSkeleton deserialized)
    {
        // The skeleton's dictionaries are used directly rather than copied, so later changes to
        // this save file show through the skeleton and the other way round; a null skeleton itself
        // throws here.
        _integers = CheckNull(deserialized.Integers, "Integers Dictionary");
        _floats = CheckNull(deserialized.Floats, "Floats Dictionary");
        _bools = CheckNull(deserialized.Bools, "Bools Dictionary");

        EnsureIntegrityOfStoryModeData();
        EnsureIntegrityOfCheeseHuntModeData();
        EnsureIntegrityOfDemolishModeData();
        EnsureIntegrityOfCircuitModeData();
        EnsureIntegrityOfZeroGravityModeData();
    }

    /// <summary>
    /// Converts a save file from version 2 to version 3
    /// </summary>
    public SaveFileVersion3(SaveFileVersion2 saveFile) : this()
    {
        // Version 2 kept one dictionary per attribute keyed by venue id; each entry becomes a
        // Story key, e.g. Kitchen in BestGrades becomes KitchenStoryBestGrade.
        foreach (var pair in saveFile.BestGrades)
            _integers[CreateKey(pair.Key, StoryModeKey, "BestGrade")] = pair.Value;

        foreach (var pair in saveFile.BestGradesDeliciousness)
            _floats[CreateKey(pair.Key, StoryModeKey, "BestGradeDeliciousness")] = pair.Value;

        foreach (var pair in saveFile.BestGradesEdibility)
            _floats[CreateKey(pair.Key, StoryModeKey, "BestGradeEdibility")] = pair.Value;

        foreach (var pair in saveFile.BestGradesTime)
            _floats[CreateKey(pair.Key, StoryModeKey, "BestGradeTime")] = pair.Value;

        foreach (var pair in saveFile.BestTimes)
            _floats[CreateKey(pair.Key, StoryModeKey, "BestTime")] = pair.Value;

        // Only Story data exists after conversion, so only the Story pass runs; it fills any
        // attribute version 2 lacked for a graded venue.
        EnsureIntegrityOfStoryModeData();
    }

    /// <summary>
    /// Venue ids the integrity passes walk; keys for any other venue are never checked or filled on
    /// load.
    /// </summary>
    private static readonly string[] VenueIds = { "Kitchen", "Lounge", "Bedroom", "Bathroom", "Garage", "Garden", "PetrolStation" };

    private const string StoryModeKey = "Story";
    private const string CheeseHuntModeKey = "CheeseHunt";
    private const string DemolishModeKey = "Demolish";
    private const string CircuitModeKey = "Circuit";
    private const string ZeroGravityModeKey = "ZeroGravity";

    /// <summary>
    /// This class only ever stores these flags as true, and the completion properties below test
    /// whether the key is present, not its value.
    /// </summary>
    private const string EpilogueCompletedKey = "EpilogueCompleted";
    private const string TutorialCompletedKey = "TutorialCompleted";

    /// <summary>
    /// Backing stores for all records; GetSaveString and GetKeyValuePairs expose these same
    /// instances.
    /// </summary>
    private readonly Dictionary<string, int> _integers;
    private readonly Dictionary<string, float> _floats;
    private readonly Dictionary<string, bool> _bools;

    public bool HasEpilogueBeenCompleted
    {
        get { return _bools.ContainsKey(EpilogueCompletedKey); }
    }
    public bool HasTutorialBeenCompleted
    {
        get { return _bools.ContainsKey(TutorialCompletedKey); }
    }

    /// <summary>
    /// Ensures that each attribute necessary for zero gravity mode is present in the Dictionaries.
    /// If one of them is not present, fill it with the default value
    /// If the Grade is invalid, set it to be the lowest possible and log a warning
    /// </summary>
    private void EnsureIntegrityOfZeroGravityModeData()
    {
        // For each venue, the BestGrade int decides whether the level counts as recorded; its
        // companion floats are filled only when it exists.
        foreach (string venueId in VenueIds)
        {
            string gradeKey = CreateKey(venueId, ZeroGravityModeKey, "BestGrade");
            string fuelKey = CreateKey(venueId, ZeroGravityModeKey, "BestGradeFuel");
            string edibilityKey = CreateKey(venueId, ZeroGravityModeKey, "BestGradeEdibility");
            string timeKey = CreateKey(venueId, ZeroGravityModeKey, "BestGradeTime");
            string bestTimeKey = CreateKey(venueId, ZeroGravityModeKey, "BestTime");

            if (_integers.ContainsKey(gradeKey))
            {
                EnsureFloatAttributeExists(fuelKey, 0);
                EnsureFloatAttributeExists(edibilityKey, 0);
                // 3599 is the fill-in for a missing grade time; it must be ensured before the next
                // line, which copies the grade time into a missing best time.
                EnsureFloatAttributeExists(timeKey, 3599);
                EnsureFloatAttributeExists(bestTimeKey, _floats[timeKey]);

                try
                {
                    // The conversion is called only to see whether it throws; any exception marks
                    // the stored int as not a valid grade, and it is replaced by E's value.
                    Grades.ConvertIntToGradeForDeserialization(_integers[gradeKey]);
                }
                catch
                {
                    Debug.LogWarning("SaveFile: Invalid grade for level " + GetLevelStringRepresentation(ZeroGravityModeKey, venueId));
                    _integers[gradeKey] = Grades.ConvertGradeToIntForSerialization(EGrades.E);
                }
            }
            else
            {
                // Without a grade, leftover floats are only reported, never removed, so they stay
                // in the save.
                CheckFloatAttributesDoNotExist(fuelKey, edibilityKey, timeKey, bestTimeKey);
            }
        }
    }

    /// <summary>
    /// Ensures that each attribute necessary for circuit mode is present in the Dictionaries.
    /// If one of them is not present, fill it with the default value
    /// If the Grade is invalid, set it to be the lowest possible and log a warning
    /// </summary>
    private void EnsureIntegrityOfCircuitModeData()
    {
        // Circuit records need only a best time besides the grade; split time keys are neither
        // filled nor checked here.
        foreach (string venueId in VenueIds)
        {
            String gradeKey = CreateKey(venueId, CircuitModeKey, "BestGrade");
            String timeKey = CreateKey(venueId, CircuitModeKey, "BestTime");

            if (_integers.ContainsKey(gradeKey))
            {
                EnsureFloatAttributeExists(timeKey, 3599);

                try
                {
                    Grades.ConvertIntToGradeForDeserialization(_integers[gradeKey]);
                }
                catch
                {
                    Debug.LogWarning("SaveFile: Invalid grade for level " + GetLevelStringRepresentation(CircuitModeKey, venueId));
                    _integers[gradeKey] = Grades.ConvertGradeToIntForSerialization(EGrades.E);
                }
            }
            else
            {
                CheckFloatAttributesDoNotExist(timeKey);
            }
        }
    }

    /// <summary>
    /// Ensures that each attribute necessary for demolish mode is present in the Dictionaries.
    /// If one of them is not present, fill it with the default value
    /// If the Grade is invalid, set it to be the lowest possible and log a warning
    /// </summary>
    private void EnsureIntegrityOfDemolishModeData()
    {
        // Demolish keeps only a damage float next to the grade, defaulting to 0.
        foreach (string venueId in VenueIds)
        {
            String gradeKey = CreateKey(venueId, DemolishModeKey, "BestGrade");
            String damageKey = CreateKey(venueId, DemolishModeKey, "BestGradeDamage");

            if (_integers.ContainsKey(gradeKey))
            {
                EnsureFloatAttributeExists(damageKey, 0);

                try
                {
                    Grades.ConvertIntToGradeForDeserialization(_integers[gradeKey]);
                }
                catch
                {
                    Debug.LogWarning("SaveFile: Invalid grade for level " + GetLevelStringRepresentation(DemolishModeKey, venueId));
                    _integers[gradeKey] = Grades.ConvertGradeToIntForSerialization(EGrades.E);
                }
            }
            else
            {
                CheckFloatAttributesDoNotExist(damageKey);
            }
        }
    }

    /// <summary>
    /// Ensures that each attribute necessary for cheese hunt mode is present in the Dictionaries.
    /// If one of them is not present, fill it with the default value
    /// If the Grade is invalid, set it to be the lowest possible and log a warning
    /// </summary>
    private void EnsureIntegrityOfCheeseHuntModeData()
    {
        // Follows the same pattern as the other passes, with integrity defaulting to 0 and the
        // best time again copied from the grade time.
        foreach (string venueId in VenueIds)
        {
            String gradeKey = CreateKey(venueId, CheeseHuntModeKey, "BestGrade");
            String integrityKey = CreateKey(venueId, CheeseHuntModeKey, "BestGradeIntegrity");
            String timeKey = CreateKey(venueId, CheeseHuntModeKey, "BestGradeTime");
            String bestTimeKey = CreateKey(venueId, CheeseHuntModeKey, "BestTime");

            if (_integers.ContainsKey(gradeKey))
            {
                EnsureFloatAttributeExists(integrityKey, 0);
                EnsureFloatAttributeExists(timeKey, 3599);
                EnsureFloatAttributeExists(bestTimeKey, _floats[timeKey]);

                try
                {
                    Grades.ConvertIntToGradeForDeserialization(_integers[gradeKey]);
                }
                catch
                {
                    Debug.LogWarning("SaveFile: Invalid grade for level " + GetLevelStringRepresentation(CheeseHuntModeKey, venueId));
                    _integers[gradeKey] = Grades.ConvertGradeToIntForSerialization(EGrades.E);
                }
            }
            else
            {
                CheckFloatAttributesDoNotExist(integrityKey, timeKey, bestTimeKey);
            }
        }
    }

    /// <summary>
    /// Ensures that each attribute necessary for story mode is present in the Dictionaries.
    /// If one of them is not present, fill it with the default value
    /// If the Grade is invalid, set it to be the lowest possible and log a warning
    /// </summary>
    private void EnsureIntegrityOfStoryModeData()
    {
        // Story data also arrives from the version 2 conversion, where this pass supplies any
        // attribute the old save lacked.
        foreach (string venueId in VenueIds)
        {
            String gradeKey = CreateKey(venueId, StoryModeKey, "BestGrade");
            String ediblilityKey = CreateKey(venueId, StoryModeKey, "BestGradeEdibility");
            String deliciousnessKey = CreateKey(venueId, StoryModeKey, "BestGradeDeliciousness");
            String timeKey = CreateKey(venueId, StoryModeKey, "BestGradeTime");
            String bestTimeKey = CreateKey(venueId, StoryModeKey, "BestTime");

            if (_integers.ContainsKey(gradeKey))
            {
                EnsureFloatAttributeExists(ediblilityKey, 0);
                EnsureFloatAttributeExists(deliciousnessKey, 0);
                EnsureFloatAttributeExists(timeKey, 3599);
                EnsureFloatAttributeExists(bestTimeKey, _floats[timeKey]);

                try
                {
                    Grades.ConvertIntToGradeForDeserialization(_integers[gradeKey]);
                }
                catch
                {
                    Debug.LogWarning("SaveFile: Invalid grade for level " + GetLevelStringRepresentation(StoryModeKey, venueId));
                    _integers[gradeKey] = Grades.ConvertGradeToIntForSerialization(EGrades.E);
                }
            }
            else
            {
                CheckFloatAttributesDoNotExist(ediblilityKey, deliciousnessKey, timeKey, bestTimeKey);
            }
        }
    }

    /// <summary>
    /// Quotes mode and venue for log text, e.g. mode Story and venue Kitchen give
    /// "Story"-"Kitchen".
    /// </summary>
    private static string GetLevelStringRepresentation(string mode, string venue) { return '"' + mode + "\"-\"" + venue + '"'; }

    /// <summary>
    /// Plain concatenation with no separator, in venue, mode, attribute order; both overloads and
    /// the split time key build on it, so changing the order would stop saved keys from being
    /// found.
    /// </summary>
    private static string CreateKey(string venue, string mode, string attribute)
    {
        return venue + mode + attribute;
    }

    /// <summary>
    /// Creates the split time key for circuit mode
    /// </summary>
    private static string CreateSplitTimeKey(LTVenue venue, int index)
    {
        // Appends the index to the attribute name, e.g. a venue named Kitchen and index 2 give
        // KitchenCircuitBestTimeSplitTime2.
        return CreateKey(venue.ToString(), LTGameMode.Circuit.ToString(), LTPlaySessionAttribute.BestTimeSplitTime.ToString() + index);
    }
    
    /// <summary>
    /// These keys only match the string keys used in the integrity passes when the enum names equal
    /// those strings, such as Story and BestGrade.
    /// </summary>
    private static string CreateKey(LTVenue venue, LTGameMode mode, LTPlaySessionAttribute attribute)
    {
        return CreateKey(venue.ToString(), mode.ToString(), attribute.ToString());
    }

    /// <summary>
    /// Adds the default with a warning only when the key is absent; an existing value is left as it
    /// is.
    /// </summary>
    private void EnsureFloatAttributeExists(string key, float defaultValue)
    {
        if (!_floats.ContainsKey(key))
        {
            Debug.LogWarning("SaveFile: Float attribute \"" + key + "\" is missing, setting to default value \"" + defaultValue + "\"...");
            _floats[key] = defaultValue;
        }
    }

    /// <summary>
    /// The new() constraint lets a null input be replaced by a fresh empty instance, so callers
    /// never receive null.
    /// </summary>
    private static T CheckNull<T>(T original, string identifier) where T : class, new()
    {
        if (original == null)
        {
            Debug.LogWarning("SaveFile: " + identifier + " is null");
            return new T();
        }
      
        return original;
    }

    /// <summary>
    /// Checks if any of the provided keys are associated with a float attribute.
    /// If so, log a warning
    /// (This indicates inconsistant integrity of the dictionaries)
    /// </summary>
    private void CheckFloatAttributesDoNotExist(params String[] floatAttributeKeys)
    {
        // Filters to keys actually present and logs each one; nothing is changed.
        foreach (string key in floatAttributeKeys.Where(k => _floats.ContainsKey(k)))
            Debug.LogWarning("SaveFile: Unexpected float attribute \"" + key + "\"");
    }

    /// <summary>
    /// Serializes the live dictionaries through the skeleton, so the JSON field names are Integers,
    /// Floats and Bools.
    /// </summary>
    public string GetSaveString()
    {
        SerializingSkeleton serializable = new SerializingSkeleton();
        serializable.Integers = _integers;
        serializable.Floats = _floats;
        serializable.Bools = _bools;

        return JsonConvert.SerializeObject(serializable);
    }

    /// <summary>
    /// Returns a skeleton sharing this object's dictionaries, not copies, so writes through it
    /// change this save file.
    /// </summary>
    public SerializingSkeleton GetKeyValuePairs()
    {
        SerializingSkeleton serializable = new SerializingSkeleton();
        serializable.Integers = _integers;
        serializable.Floats = _floats;
        serializable.Bools = _bools;
        return serializable;
    }

    #region Tutorial / Introduction

    /// <summary>
    /// Prefixes for tutorial flags: keys are HasSelected followed by the mode name, or HasPlayed
    /// followed by the mode name and then the venue name.
    /// </summary>
    private const string ModeSelectedKey = "HasSelected";
    private const string LevelPlayedKey = "HasPlayed";

    public void OnGameModeTabSelected(LTGameMode gameMode, bool selected)
    {
        string key = ModeSelectedKey + gameMode;
        // Stores false as well as true, so a deselection keeps the key; the getter therefore
        // checks both presence and value.
        _bools[key] = selected;
    }

    public bool HasGameModeTabBeenSelected(LTGameMode gameMode)
    {
        string key = ModeSelectedKey + gameMode;
        return _bools.ContainsKey(key) && _bools[key];
    }

    public void OnLevelPlayed(LTGameMode gameMode, LTVenue venue, bool played)
    {
        // Mode comes before venue here, the reverse of CreateKey's order.
        string key = LevelPlayedKey + gameMode + venue;
        _bools[key] = played;
    }

    public bool HasLevelBeenPlayed(LTGameMode gameMode, LTVenue venue)
    {
        string key = LevelPlayedKey + gameMode + venue;
        return _bools.ContainsKey(key) && _bools[key];
    }

    #endregion
    #region Story Mode

    public void OnWholemealLevelCleared(LTVenue venue, EGrades grade, float edibility, float deliciousness, float time)
    {
        // Set grade and associated factors
        var gradeKey = CreateKey(venue, LTGameMode.Story, LTPlaySessionAttribute.BestGrade);
        // An absent grade reads as int.MinValue, so the first clear always records, since any
        // grade beats nothing.
        var currentGrade = _integers.ContainsKey(gradeKey) ? _integers[gradeKey] : int.MinValue;
        var newGrade = Grades.ConvertGradeToIntForSerialization(grade);
        // Only a strictly higher grade replaces the record. Its edibility, deliciousness and time
        // are overwritten together, so they always describe the run that earned that grade, and a
        // tie keeps the older run.
        if (currentGrade < newGrade)
        {
            _integers[gradeKey] = newGrade;
            _floats[CreateKey(venue, LTGameMode.Story, LTPlaySessionAttribute.BestGradeEdibility)] = edibility;
            _floats[CreateKey(venue, LTGameMode.Story, LTPlaySessionAttribute.BestGradeDeliciousness)] = deliciousness;
            _floats[CreateKey(venue, LTGameMode.Story, LTPlaySessionAttribute.BestGradeTime)] = time;
        }
        // Set best time
        var timeKey = CreateKey(venue, LTGameMode.Story, LTPlaySessionAttribute.BestTime);
        // Best time is tracked apart from the grade and is set when absent, negative or slower, so
        // a faster but lower-graded run still updates it.
        if (!_floats.ContainsKey(timeKey) || _floats[timeKey] < 0 || _floats[timeKey] > time)
            _floats[timeKey] = time;
    }

    #endregion

    #region CheeseHunt Mode

    public void OnCheeseHuntLevelCleared(LTVenue venue, EGrades grade, float integrity, float time)
    {
        // Set grade and associated factors
        var gradeKey = CreateKey(venue, LTGameMode.CheeseHunt, LTPlaySessionAttribute.BestGrade);
        var currentGrade = _integers.ContainsKey(gradeKey) ? _integers[gradeKey] : int.MinValue;
        var newGrade = Grades.ConvertGradeToIntForSerialization(grade);
        if (currentGrade < newGrade)
        {
            _integers[gradeKey] = newGrade;
            _floats[CreateKey(venue, LTGameMode.CheeseHunt, LTPlaySessionAttribute.BestGradeTime)] = time;
            _floats[CreateKey(venue, LTGameMode.CheeseHunt, LTPlaySessionAttribute.BestGradeIntegrity)] = integrity;
        }
        // Set best time
        var timeKey = CreateKey(venue, LTGameMode.CheeseHunt, LTPlaySessionAttribute.BestTime);
        // Unlike Story, a stored negative time is kept unless the new time is lower.
        if (!_floats.ContainsKey(timeKey) || _floats[timeKey] > time)
            _floats[timeKey] = time;
    }

    #endregion

    #region Demolish Mode

    public void OnDemolishLevelCleared(LTVenue venue, EGrades grade, float damageScore)
    {
        // Set grade and associated factors
        var gradeKey = CreateKey(venue, LTGameMode.Demolish, LTPlaySessionAttribute.BestGrade);
        var currentGrade = _integers.ContainsKey(gradeKey) ? _integers[gradeKey] : int.MinValue;
        var newGrade = Grades.ConvertGradeToIntForSerialization(grade);
        // Demolish has no best time record; only a higher grade updates the stored damage score.
        if (currentGrade < newGrade)
        {
            _integers[gradeKey] = newGrade;
            _floats[CreateKey(venue, LTGameMode.Demolish, LTPlaySessionAttribute.BestGradeDamage)] = damageScore;
        }
    }

    #endregion

    #region Circuit Mode

    public void OnCircuitLevelCleared(LTVenue venue, EGrades grade, float time, List<float> splitTimes)
    {
        // Set grade
        var gradeKey = CreateKey(venue, LTGameMode.Circuit, LTPlaySessionAttribute.BestGrade);
        var currentGrade = _integers.ContainsKey(gradeKey) ? _integers[gradeKey] : int.MinValue;
        var newGrade = Grades.ConvertGradeToIntForSerialization(grade);
        // No factors are stored with the Circuit grade; grade and time update independently.
        if (currentGrade < newGrade)
            _integers[gradeKey] = newGrade;
        // Set best time
        var timeKey = CreateKey(venue, LTGameMode.Circuit, LTPlaySessionAttribute.BestTime);
        // Split times are rewritten only together with a new best total time, so they always
        // belong to the fastest run.
        if (!_floats.ContainsKey(timeKey) || _floats[timeKey] > time)
        {
            _floats[timeKey] = time;
            // Set split times
            for (int i = 0; i < splitTimes.Count; i++)
            {
                var splitTimeKey = CreateSplitTimeKey(venue, i);
                // Values of zero or below are stored as 0 with a warning.
                if (splitTimes[i] > 0f)
                {
                    _floats[splitTimeKey] = splitTimes[i];
                }
                else
                {
                    Debug.LogWarning("Negative split time \"" + splitTimes[i] + "\" at index \"" + i + "\", setting to 0 instead");
                    _floats[splitTimeKey] = 0f;
                }
            }
            // Erase any extra leftover previous split times
            var j = splitTimes.Count;
            var extraSplitTimeKey = CreateSplitTimeKey(venue, j);
            while (_floats.ContainsKey(extraSplitTimeKey))
            {
                _floats.Remove(extraSplitTimeKey);
                extraSplitTimeKey = CreateSplitTimeKey(venue, ++j);
            }
        }
    }

    #endregion

    #region Zero Gravity Mode

    public void OnZeroGravityLevelCleared(LTVenue venue, EGrades grade, float time, float fuel, float edibility)
    {
        // Set grade and associated factors
        var gradeKey = CreateKey(venue, LTGameMode.ZeroGravity, LTPlaySessionAttribute.BestGrade);
        var currentGrade = _integers.ContainsKey(gradeKey) ? _integers[gradeKey] : int.MinValue;
        var newGrade = Grades.ConvertGradeToIntForSerialization(grade);
        // As in Story, fuel, time and edibility are replaced only together with a strictly higher
        // grade.
        if (currentGrade < newGrade)
        {
            _integers[gradeKey] = newGrade;
            _floats[CreateKey(venue, LTGameMode.ZeroGravity, LTPlaySessionAttribute.BestGradeFuel)] = fuel;
            _floats[CreateKey(venue, LTGameMode.ZeroGravity, LTPlaySessionAttribute.BestGradeTime)] = time;
            _floats[CreateKey(venue, LTGameMode.ZeroGravity, LTPlaySessionAttribute.BestGradeEdibility)] = edibility;
        }
        // Set best time
        var timeKey = CreateKey(venue, LTGameMode.ZeroGravity, LTPlaySessionAttribute.BestTime);
        if (!_floats.ContainsKey(timeKey) || _floats[timeKey] > time)
            _floats[timeKey] = time;
    }

    #endregion

    #region Getters

    /// <summary>
    /// Any stored grade counts here, including F, unlike HasLevelBeenCleared.
    /// </summary>
    public bool HasFinishedCircuitLevel(LTVenue venue)
    {
        var gradeKey = CreateKey(venue, LTGameMode.Circuit, LTPlaySessionAttribute.BestGrade);
        return _integers.ContainsKey(gradeKey);
    }

    public bool HasLevelBeenCleared(LTVenue venue, LTGameMode mode)
    {
        var gradeKey = CreateKey(venue, mode, LTPlaySessionAttribute.BestGrade);
        // Circuit levels whose best grade is F count as finished but not cleared; other modes need
        // only a stored grade.
        return
            _integers.ContainsKey(gradeKey) &&
            (mode != LTGameMode.Circuit || _integers[gradeKey] != Grades.ConvertGradeToIntForSerialization(EGrades.F));
    }

    public EGrades GetBestGradeForLevel(LTVenue venue, LTGameMode mode)
    {
        // The Circuit branch lets a finished circuit graded F still return its grade; for other
        // modes the first test alone decides.
        if (HasLevelBeenCleared(venue, mode)
            || (mode == LTGameMode.Circuit && HasFinishedCircuitLevel(venue)))
        {
            var gradeKey = CreateKey(venue, mode, LTPlaySessionAttribute.BestGrade);
            return Grades.ConvertIntToGradeForDeserialization(_integers[gradeKey]);
        }
        // Callers must check HasLevelBeenCleared or HasFinishedCircuitLevel first, since an
        // unrecorded level throws.
        throw new Exception("Trying to get best grade for uncompleted level \"" + mode + "\"-\"" + venue + '"');
    }

    public float GetBestGradeFloatAttribute(LTVenue venue, LTGameMode mode, LTPlaySessionAttribute attribute)
    {
        // Same gate as GetBestGradeForLevel; a missing float for a recorded level also throws,
        // which the load-time passes prevent for the attributes and venues they cover.
        if (HasLevelBeenCleared(venue, mode)
            || (mode == LTGameMode.Circuit && HasFinishedCircuitLevel(venue)))
        {
            var floatKey = CreateKey(venue, mode, attribute);
            if (_floats.ContainsKey(floatKey))
                return _floats[floatKey];
            throw new Exception("Trying to access inexistant float attribute \"" + attribute + "\" for level " + GetLevelStringRepresentation(mode.ToString(), venue.ToString()));
        }
        throw new Exception("Trying to access float attribute \"" + attribute + "\" for uncleared level " + '"' + mode + "\"-\"" + venue + '"');
    }

    /// <summary>
    /// Returns -1 rather than throwing, both when the level is unfinished (logged as an error) and
    /// when the index has no stored split (logged as a warning).
    /// </summary>
    public float GetBestSplitTimeForLevel(LTVenue venue, int splitTimeIndex)
    {
        if (HasFinishedCircuitLevel(venue))
        {
            var splitTimeKey = CreateSplitTimeKey(venue, splitTimeIndex);
            if (_floats.ContainsKey(splitTimeKey))
                return _floats[splitTimeKey];
            
            Debug.LogWarning("Trying to access inexistant split time of index \"" + splitTimeIndex + "\" for Circuit level \"" + venue + '"');
        }
        else
        {
            Debug.LogError("Trying to access split time of index \"" + splitTimeIndex + "\" for uncleared Circuit level \"" + venue + '"');
        }
        return -1f;
    }

    #endregion
    #region Completion

    public void OnEpilogueCompleted()
    {
        _bools[EpilogueCompletedKey] = true;
    }

    public void OnTutorialCompleted()
    {
        _bools[TutorialCompletedKey] = true;
    }

    #endregion
    /// <summary>
    /// A bunch of particular Dictionaries. This makes Serialization/Deserialization more
    /// robust to name changing because the Dictionaries names are serialized too.
    /// </summary>
    public class SerializingSkeleton
    {
        /// <summary>
        /// Public fields with no initializers, so a new skeleton holds three nulls until they are
        /// filled; Newtonsoft maps them by field name.
        /// </summary>
        public Dictionary<string, int> Integers;
        public Dictionary<string, float> Floats;
        public Dictionary<string, bool> Bools;
    }
}
