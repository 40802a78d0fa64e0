/*
 * Loads and saves a versioned game progress file, either through a local file store under the
 * persistent data path or through a Steam cloud store, and passes progress queries and updates on
 * to an in-memory version 3 save object. Load picks the store and resets to a fresh save when no
 * file exists. Otherwise it parses the raw file, upgrades older versions to version 3 and records
 * Loaded or Corrupt in State. Saving packs a header, a big-endian version number, a timestamp
 * string and the UTF-8 save string into one byte array. _saveFile is assigned only by Load and
 * ResetSave, and Save writes only while State is Loaded.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Engine.Storage;
using UnityEngine;
using ZenriVik;
using ZenriVik.Storage;
using System.Collections.Generic;

public class SaveFileIOManager
{
    /// <summary>
    /// Thrown by LoadAndUpdateToLatestFile for an unrecognised version; Load catches it, logs it
    /// and marks the save Corrupt.
    /// </summary>
    private class UnknownSaveVersionException : Exception
    {
        public UnknownSaveVersionException(string message)
            : base(message)
        {
        }
    }

    public enum SaveFileState
    {
        LoadNotRequested,
        Loading,
        Loaded,
        /// <summary>
        /// Set when the raw read or the version conversion throws; Save refuses to write in this
        /// state, so the damaged file is left as it is.
        /// </summary>
        Corrupt
    }

    /// <summary>
    /// Written into every saved file. SaveUsingTimeStamp always serialises a SaveFileVersion3, so
    /// this number must stay in step with that type.
    /// </summary>
    protected const int CurrentSaveFileVersionNumber = 3;
    protected const string SaveFileName = "save.dat";
    protected const string SaveFileHeader = "ZenriVikSaveFile";

    /// <summary>
    /// Yields 17 characters: two-digit day, two-digit month and four-digit year, a dash, then
    /// 24-hour time with seconds.
    /// </summary>
    protected const string c_timeFormat = "ddMMyyyy-HH:mm:ss";

    /// <summary>
    /// Computed once; the 16 ASCII characters of the header encode to 16 bytes.
    /// </summary>
    protected static readonly byte[] HeaderBytes = Encoding.UTF8.GetBytes(SaveFileHeader);
    protected DateTime localSaveTimeStamp;

    public SaveFileIOManager ()
    {
        State = SaveFileState.LoadNotRequested;
    }

    public SaveFileState State { get; protected set; }

    protected SaveFileVersion3 _saveFile;

    /// <summary>
    /// False unless changed elsewhere, so both Load and SaveUsingTimeStamp use the Steam cloud
    /// store by default.
    /// </summary>
    protected bool useLocalFileStore = false;

    public virtual void Load()
    {
        IFileStore store = null;

        if(useLocalFileStore == true)
         {
             store = new LocalFileStore(Application.persistentDataPath);
         }
        else
         {
             // When Steam is not connected, the exception leaves Load uncaught, and State keeps
             // whatever value it had before the call.
             var storeSteam = new SteamCloudFileStore();
             if (!storeSteam.IsConnected)
             {
                 throw new Exception("Trying to load save file but Steam is not initialized");
             }
             store = storeSteam;
         }


        // Set before the existence check so the state reflects an attempt in progress.
        State = SaveFileState.Loading;
        if (!store.FileExists(SaveFileName))
        {
            // With no file present, a default save is created, marked Loaded and written straight
            // away with a DateTime.MinValue timestamp.
            ResetSave(true, false);
            return;
        }

        var loader = new SaveGameLoader(store, SaveFileHeader);
        SaveGameFile rawSaveGameFile;
        try
        {
            rawSaveGameFile = loader.Load(SaveFileName);
        }
        catch (Exception ex)
        {   
            // loader.LoadLog is included in the message to show how far the raw read got.
            ReportLoadingException("Failed to load raw save file: " + loader.LoadLog, ex);
            State = SaveFileState.Corrupt;
            return;
        }
        
        localSaveTimeStamp = rawSaveGameFile.Timestamp;
        var saveGameFile = rawSaveGameFile;
        try
        {
            _saveFile = LoadAndUpdateToLatestFile(saveGameFile.Version, saveGameFile.Contents);
            State = SaveFileState.Loaded;
        }
        catch (Exception ex)
        {
            // The message embeds the whole save string, so the error log can hold the full
            // progress data.
            ReportLoadingException(string.Format("Failed to process and update save file v{0}: {1}", saveGameFile.Version, saveGameFile.Contents), ex);
            State = SaveFileState.Corrupt;
        }
    }

    /// <summary>
    /// Logs to the Unity console and also writes LoadErrorLog.txt under
    /// LTGame.LocalStorageRoot/Logs. Any failure to write that file is caught and only logged, so
    /// it does not replace the original load error.
    /// </summary>
    private void ReportLoadingException(string message, Exception exception)
    {
        Debug.LogException(exception);
        var errorMessage = message + "\n" + exception.GetType() + ": " + exception.Message + "\n" + exception.StackTrace;

        try
        {
            var errorMessageBytes = Encoding.UTF8.GetBytes(errorMessage);
            var errorStore = new LocalFileStore(Path.Combine(LTGame.LocalStorageRoot, "Logs"));
            errorStore.FileWrite("LoadErrorLog.txt", errorMessageBytes, errorMessageBytes.Length);
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }

    /// <summary>
    /// Version 3 is parsed directly. Versions 1 and 2 are parsed by their own types and then
    /// converted, and any other number throws.
    /// </summary>
    private static SaveFileVersion3 LoadAndUpdateToLatestFile(int version, string saveString)
    {
        switch (version)
        {
            case 3:
                return new SaveFileVersion3(saveString);
            case 2:
                var saveFile2 = new SaveFileVersion2(saveString);
                return saveFile2.ConvertToCurrentVersion();
            case 1:
                var saveFile1 = new SaveFileVersion1(saveString);
                return saveFile1.ConvertToCurrentVersion();
            default:
                throw new UnknownSaveVersionException("Unknown version number \"" + version + "\"");
        }
    }

    /// <summary>
    /// With resetLocal true, replaces the progress with a fresh version 3 save, marks it Loaded and
    /// writes it out stamped with DateTime.MinValue.
    /// </summary>
    public virtual void ResetSave(bool resetLocal, bool resetCloud)
    {
        if(resetLocal)
        {
            _saveFile = new SaveFileVersion3();
            State = SaveFileState.Loaded;
            SaveUsingTimeStamp(DateTime.MinValue);
        }
    }

    public virtual void Save()
    {
        if (State != SaveFileState.Loaded)
        {
            //We cannot save a null save file.
            return;
        }

        // UTC keeps the stored timestamp independent of the machine's time zone.
        DateTime time = DateTime.UtcNow;
        SaveUsingTimeStamp(time);
    }

    /// <summary>
    /// The file layout is header, 4-byte version, timestamp, then save string. For a save string of
    /// N UTF-8 bytes the array is 16 + 4 + 17 + N = 37 + N bytes, with the save string starting at
    /// offset 37.
    /// </summary>
    protected void SaveUsingTimeStamp(DateTime timeStamp)
    {
        localSaveTimeStamp = timeStamp;

        var saveString = _saveFile.GetSaveString();
        var sizeOfSaveString = Encoding.UTF8.GetByteCount(saveString);

        var timeString = timeStamp.ToString(c_timeFormat, System.Globalization.CultureInfo.InvariantCulture);
        var timeBytes = Encoding.UTF8.GetBytes(timeString);

        byte[] fileContents = new byte[ HeaderBytes.Length + 4 + timeBytes.Length + sizeOfSaveString ];

        for (int i = 0; i < HeaderBytes.Length; i++)
        {
            fileContents[i] = HeaderBytes[i];
        }

        // Converts to big-endian, so the version 3 is stored as bytes 00 00 00 03 whatever the
        // machine's byte order.
        int networkVersion = IPAddress.HostToNetworkOrder(CurrentSaveFileVersionNumber);
        var versionBytes = BitConverter.GetBytes(networkVersion);
        for (int i = 0; i < 4; i++)
        {
            fileContents[HeaderBytes.Length + i] = versionBytes[i];
        }

        for (int i = 0; i < timeBytes.Length; i++)
        {
            fileContents[HeaderBytes.Length + 4 + i] = timeBytes[i];
        }

        // Encodes directly into the tail of the array. If the returned byte count differs from the
        // size measured earlier, the method returns without writing anything.
        var write = Encoding.UTF8.GetBytes(saveString, 0, saveString.Length, fileContents, HeaderBytes.Length + 4 + timeBytes.Length);

        if (write != sizeOfSaveString) {
            return;
        }

        // Uses the same flag as Load, so a save is read back from the store it was written to.
        if(useLocalFileStore == true)
         {
             var storeLocal = new LocalFileStore(Application.persistentDataPath);
             storeLocal.FileWrite(SaveFileName, fileContents, fileContents.Length);
         }
         else
         {
             var store = new SteamCloudFileStore();
             store.FileWrite(SaveFileName, fileContents, fileContents.Length);
         }
    }

    /// <summary>
    /// These pass-through members need _saveFile to have been set by a successful Load or by
    /// ResetSave.
    /// </summary>
    public bool HasFinishedCircuitLevel(LTVenue venue) {
        return _saveFile.HasFinishedCircuitLevel(venue);
    }

    public bool HasLevelBeenCleared(LTVenue venue, LTGameMode mode) {
        return _saveFile.HasLevelBeenCleared(venue, mode);
    }

    public void OnWholemealLevelCleared(LTVenue venue, EGrades grade, float edibility, float deliciousness, float time) {
        _saveFile.OnWholemealLevelCleared(venue,grade,edibility,deliciousness,time);
    }

    public void OnCheeseHuntLevelCleared(LTVenue venue, EGrades grade, float integrity, float time) {
        _saveFile.OnCheeseHuntLevelCleared(venue,grade,integrity,time);
    }

    public void OnDemolishLevelCleared(LTVenue venue, EGrades grade, float damageScore) {
        _saveFile.OnDemolishLevelCleared(venue,grade,damageScore);
    }

    public void OnZeroGravityLevelCleared(LTVenue venue, EGrades grade, float time, float fuel, float edibility) {
        _saveFile.OnZeroGravityLevelCleared(venue, grade, time, fuel, edibility);
    }

    /// <summary>
    /// splitTimes is handed on unchanged, with no copy or check made here.
    /// </summary>
    public void OnCircuitLevelCleared(LTVenue venue, EGrades grade, float time, List<float> splitTimes) {
        _saveFile.OnCircuitLevelCleared(venue,grade,time,splitTimes);
    }
    
    public bool HasEpilogueBeenCompleted {
        get {
            return _saveFile.HasEpilogueBeenCompleted;
        }
    }

    public bool HasTutorialBeenCompleted {
        get {
            return _saveFile.HasTutorialBeenCompleted;
        }
    }

    public void OnEpilogueCompleted() {
        _saveFile.OnEpilogueCompleted();
    }

    public void OnTutorialCompleted() {
        _saveFile.OnTutorialCompleted();
    }

    public void OnLevelPlayed(LTGameMode gameMode, LTVenue venue, bool played) {
        _saveFile.OnLevelPlayed(gameMode,venue,played);
    }

    public bool HasLevelBeenPlayed(LTGameMode gameMode, LTVenue venue) {
        return _saveFile.HasLevelBeenPlayed(gameMode,venue);
    }

    public void OnGameModeTabSelected(LTGameMode gameMode, bool selected) {
        _saveFile.OnGameModeTabSelected(gameMode,selected);
    }

    public bool HasGameModeTabBeenSelected(LTGameMode gameMode) {
        return _saveFile.HasGameModeTabBeenSelected(gameMode);
    }
    
    public EGrades GetBestGradeForLevel(LTVenue venue, LTGameMode mode) {
        return _saveFile.GetBestGradeForLevel(venue,mode);
    }

    public float GetBestGradeFloatAttributeForLevel(LTVenue venue, LTGameMode mode, LTPlaySessionAttribute attribute) {
        return _saveFile.GetBestGradeFloatAttribute(venue,mode,attribute);
    }

    /// <summary>
    /// splitTimeIndex is passed on as given, with no range check here.
    /// </summary>
    public float GetBestSplitTimeForLevel(LTVenue venue, int splitTimeIndex) {
        return _saveFile.GetBestSplitTimeForLevel(venue,splitTimeIndex);
    }
}
