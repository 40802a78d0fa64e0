/*
 * Tests the local save-file manager, the static LTProgress API built on it, Steam achievements and
 * preferences against real files on disk. Dispose also deletes the -other folder that the
 * preferences test switches to. ReadSave parses save.dat with the same header the game writes, and
 * WriteOldSave builds version 1 and 2 files byte by byte to exercise the upgrade done on load.
 * Most LTProgress tests start from LoadFreshProgress, and the boot test runs the game's start
 * twice to check what survives a restart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Engine.Storage;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;
using ZenriVik;
using ZenriVik.Storage;

/// <summary>
/// The player's progress: save.dat, its upgrades, the grade and unlock rules, achievements and
/// preferences. Each test works in a fresh persistent data folder.
/// </summary>
public class ProgressTests : IDisposable
{
	/// <summary>
	/// Must match the header the game writes, or ReadSave rejects save.dat with
	/// InvalidHeaderException.
	/// </summary>
	private const string Header = "ZenriVikSaveFile";

	private readonly string _dataFolder;

	public ProgressTests()
	{
		_dataFolder = Path.Combine(Path.GetTempPath(), "progress-tests-" + Guid.NewGuid().ToString("N"));
		// Application.persistentDataPath follows this variable, so SavePath, ReadSave and the game
		// all use this folder.
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", _dataFolder);
		EngineLoop.Reset();
		// LTProgress's manager listens to the Google Play sign-in service from its first use.
		if (global::Server.Remote.Services.Get<ZenriVik.Server.Auth.GooglePlayAuthenticationService>() == null)
			global::Server.Remote.Services.Register(new ZenriVik.Server.Auth.GooglePlayAuthenticationService());
	}

	public void Dispose()
	{
		EngineLoop.Reset();
		foreach (var folder in new[] { _dataFolder, _dataFolder + "-other" })
		{
			// DirectoryNotFoundException derives from IOException, so a missing or locked folder
			// never fails cleanup.
			try { Directory.Delete(folder, true); } catch (IOException) { }
		}
	}

	private string SavePath
	{
		// Read on every use, so it follows any change to PERSISTENT_DATA_PATH.
		get { return Path.Combine(Application.persistentDataPath, "save.dat"); }
	}

	private static SaveGameFile ReadSave()
	{
		return new SaveGameLoader(new LocalFileStore(Application.persistentDataPath), Header).Load("save.dat");
	}

	/// <summary>
	/// Writes save.dat as an older game would: the header, the version, then (from version 2 on)
	/// the timestamp, then the JSON.
	/// </summary>
	private void WriteOldSave(int version, string timestamp, string json)
	{
		var bytes = new List<byte>(Encoding.UTF8.GetBytes(Header));
		// HostToNetworkOrder makes the int big-endian before BitConverter writes its bytes;
		// version 1 on a little-endian machine becomes 00 00 00 01.
		bytes.AddRange(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(version)));
		// A null timestamp gives the version 1 layout, with the JSON right after the version.
		if (timestamp != null)
			bytes.AddRange(Encoding.UTF8.GetBytes(timestamp));
		bytes.AddRange(Encoding.UTF8.GetBytes(json));
		File.WriteAllBytes(SavePath, bytes.ToArray());
	}

	[Fact]
	public void AClearedLevelIsWrittenToSaveDatAndReadBackByANewManager()
	{
		var manager = new SaveFileIOManagerLocal();
		manager.Load();
		// Loading when no save.dat exists still ends Loaded and creates the file.
		Assert.Equal(SaveFileIOManager.SaveFileState.Loaded, manager.State);
		Assert.True(File.Exists(SavePath));

		// The three values come back below as edibility, deliciousness and best time.
		manager.OnWholemealLevelCleared(LTVenue.Kitchen, EGrades.B, 80f, 300f, 95.5f);
		manager.OnLevelPlayed(LTGameMode.Story, LTVenue.Kitchen, true);
		manager.OnTutorialCompleted();
		var before = DateTime.UtcNow;
		// A player's own culture (here one whose time separator is a dot) does not change the stamp's form.
		var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
		var dotted = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
		dotted.DateTimeFormat.TimeSeparator = ".";
		System.Threading.Thread.CurrentThread.CurrentCulture = dotted;
		// The culture is restored in finally, so a failing save cannot leave the thread's culture
		// changed for later tests.
		try { manager.Save(); }
		finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }

		var file = ReadSave();
		Assert.Equal(3, file.Version);
		// The timestamp comes back as the save's UTC time to the second, afternoon hours included.
		Assert.InRange(file.Timestamp, before.AddSeconds(-1), before.AddMinutes(1));
		// Keys combine venue, mode and field, as in KitchenStoryBestGrade.
		Assert.Contains("KitchenStoryBestGrade", file.Contents);

		// A second manager proves the values come from the file and not from memory.
		var reloaded = new SaveFileIOManagerLocal();
		reloaded.Load();
		Assert.Equal(SaveFileIOManager.SaveFileState.Loaded, reloaded.State);
		Assert.True(reloaded.HasLevelBeenCleared(LTVenue.Kitchen, LTGameMode.Story));
		Assert.False(reloaded.HasLevelBeenCleared(LTVenue.Lounge, LTGameMode.Story));
		Assert.Equal(EGrades.B, reloaded.GetBestGradeForLevel(LTVenue.Kitchen, LTGameMode.Story));
		Assert.Equal(80f, reloaded.GetBestGradeFloatAttributeForLevel(LTVenue.Kitchen, LTGameMode.Story, LTPlaySessionAttribute.BestGradeEdibility));
		Assert.Equal(300f, reloaded.GetBestGradeFloatAttributeForLevel(LTVenue.Kitchen, LTGameMode.Story, LTPlaySessionAttribute.BestGradeDeliciousness));
		Assert.Equal(95.5f, reloaded.GetBestGradeFloatAttributeForLevel(LTVenue.Kitchen, LTGameMode.Story, LTPlaySessionAttribute.BestTime));
		Assert.True(reloaded.HasLevelBeenPlayed(LTGameMode.Story, LTVenue.Kitchen));
		Assert.True(reloaded.HasTutorialBeenCompleted);
		Assert.False(reloaded.HasEpilogueBeenCompleted);
	}

	[Fact]
	public void AResetSaveIsEmptyAndStampedWithTheEarliestTime()
	{
		var manager = new SaveFileIOManagerLocal();
		manager.Load();
		manager.OnDemolishLevelCleared(LTVenue.Garage, EGrades.A, 5000f);
		manager.Save();

		// After this reset the file carries DateTime.MinValue as its timestamp and holds no
		// clears.
		manager.ResetSave(true, false);

		var file = ReadSave();
		Assert.Equal(DateTime.MinValue, file.Timestamp);
		var reloaded = new SaveFileIOManagerLocal();
		reloaded.Load();
		Assert.Equal(SaveFileIOManager.SaveFileState.Loaded, reloaded.State);
		Assert.False(reloaded.HasLevelBeenCleared(LTVenue.Garage, LTGameMode.Demolish));
	}

	[Fact]
	public void AFileWithoutTheHeaderIsRefusedAsCorrupt()
	{
		File.WriteAllBytes(SavePath, Encoding.UTF8.GetBytes("NotASaveFileAtAll{\"Integers\":{}}"));

		var manager = new SaveFileIOManagerLocal();
		manager.Load();

		// The manager reports Corrupt instead of throwing, while the loader itself throws.
		Assert.Equal(SaveFileIOManager.SaveFileState.Corrupt, manager.State);
		Assert.Throws<InvalidHeaderException>(() => ReadSave());
	}

	[Fact]
	public void AVersion1SaveIsUpgradedOnLoad()
	{
		// Version 1 files have no timestamp: the JSON follows the version.
		WriteOldSave(1, null, "{\"BestGrades\":{\"Kitchen\":9,\"Lounge\":10}}");

		var manager = new SaveFileIOManagerLocal();
		manager.Load();

		Assert.Equal(SaveFileIOManager.SaveFileState.Loaded, manager.State);
		// Stored grades 9 and 10 come back as A and APlusPlus for story mode.
		Assert.Equal(EGrades.A, manager.GetBestGradeForLevel(LTVenue.Kitchen, LTGameMode.Story));
		Assert.Equal(EGrades.APlusPlus, manager.GetBestGradeForLevel(LTVenue.Lounge, LTGameMode.Story));
		Assert.False(manager.HasLevelBeenCleared(LTVenue.Bedroom, LTGameMode.Story));
		// Values a version 1 file lacks read as 0 for edibility and -1 for the best time.
		Assert.Equal(0f, manager.GetBestGradeFloatAttributeForLevel(LTVenue.Kitchen, LTGameMode.Story, LTPlaySessionAttribute.BestGradeEdibility));
		Assert.Equal(-1f, manager.GetBestGradeFloatAttributeForLevel(LTVenue.Kitchen, LTGameMode.Story, LTPlaySessionAttribute.BestTime));
		// Its "no time" (-1) gives way to the first real time.
		manager.OnWholemealLevelCleared(LTVenue.Kitchen, EGrades.B, 80f, 0f, 95f);
		Assert.Equal(95f, manager.GetBestGradeFloatAttributeForLevel(LTVenue.Kitchen, LTGameMode.Story, LTPlaySessionAttribute.BestTime));

		// The next save is written as version 3.
		manager.Save();
		Assert.Equal(3, ReadSave().Version);
	}

	[Fact]
	public void AVersion2SaveIsUpgradedOnLoadWithMissingValuesFilledAndBadGradesLowered()
	{
		// Version 2 writes the timestamp text between the version and the JSON.
		WriteOldSave(2, "01022015-10:30:00",
			"{\"BestGrades\":{\"Kitchen\":8,\"Garage\":3},\"BestGradesEdibility\":{\"Kitchen\":75.0}," +
			"\"BestGradesDeliciousness\":{},\"BestGradesTime\":{\"Kitchen\":120.0},\"BestTimes\":{\"Kitchen\":110.0}}");

		var manager = new SaveFileIOManagerLocal();
		manager.Load();

		Assert.Equal(SaveFileIOManager.SaveFileState.Loaded, manager.State);
		// Kitchen's 8 reads as B with its stored values kept; the empty deliciousness map reads 0,
		// and BestTime comes from BestTimes (110), not BestGradesTime (120).
		Assert.Equal(EGrades.B, manager.GetBestGradeForLevel(LTVenue.Kitchen, LTGameMode.Story));
		Assert.Equal(75f, manager.GetBestGradeFloatAttributeForLevel(LTVenue.Kitchen, LTGameMode.Story, LTPlaySessionAttribute.BestGradeEdibility));
		Assert.Equal(0f, manager.GetBestGradeFloatAttributeForLevel(LTVenue.Kitchen, LTGameMode.Story, LTPlaySessionAttribute.BestGradeDeliciousness));
		Assert.Equal(110f, manager.GetBestGradeFloatAttributeForLevel(LTVenue.Kitchen, LTGameMode.Story, LTPlaySessionAttribute.BestTime));
		// 3 is no grade: it becomes E, with the missing values at their defaults.
		Assert.Equal(EGrades.E, manager.GetBestGradeForLevel(LTVenue.Garage, LTGameMode.Story));
		// The Garage's missing values take the defaults 3599 for grade time and -1 for best time.
		Assert.Equal(3599f, manager.GetBestGradeFloatAttributeForLevel(LTVenue.Garage, LTGameMode.Story, LTPlaySessionAttribute.BestGradeTime));
		Assert.Equal(-1f, manager.GetBestGradeFloatAttributeForLevel(LTVenue.Garage, LTGameMode.Story, LTPlaySessionAttribute.BestTime));
	}

	/// <summary>
	/// LTProgress as the game uses it, on a fresh save in this test's data folder.
	/// </summary>
	private static void LoadFreshProgress()
	{
		LTProgress.Load();
		// Confirms the fresh folder really starts with the kitchen uncleared.
		Assert.True(LTProgress.IsLoaded);
		Assert.False(LTProgress.HasLevelBeenCleared(LTVenue.Kitchen, LTGameMode.Story));
	}

	[Fact]
	public void ABetterGradeReplacesTheBestAndAWorseOneIsIgnored()
	{
		LoadFreshProgress();

		// Lounge story gets C, then A, then D: A replaces C, and D is worse, so A keeps 90, 400
		// and 210. Cheese hunt gets B twice, and the second B (100) does not replace the first
		// (50).
		LTProgress.OnWholemealLevelCleared(LTVenue.Lounge, EGrades.C, 60f, 100f, 200f);
		LTProgress.OnWholemealLevelCleared(LTVenue.Lounge, EGrades.A, 90f, 400f, 210f);
		LTProgress.OnWholemealLevelCleared(LTVenue.Lounge, EGrades.D, 99f, 999f, 300f);
		LTProgress.OnCheeseHuntLevelCleared(LTVenue.Lounge, EGrades.B, 50f, 40f);
		LTProgress.OnCheeseHuntLevelCleared(LTVenue.Lounge, EGrades.B, 100f, 30f);

		Assert.Equal(EGrades.A, LTProgress.GetBestGradeForLevel(LTVenue.Lounge, LTGameMode.Story));
		// The values that earned the best grade are kept with it.
		Assert.Equal(90f, LTProgress.GetBestGradeFloatAttributeForLevel(LTVenue.Lounge, LTGameMode.Story, LTPlaySessionAttribute.BestGradeEdibility));
		Assert.Equal(400f, LTProgress.GetBestGradeFloatAttributeForLevel(LTVenue.Lounge, LTGameMode.Story, LTPlaySessionAttribute.BestGradeDeliciousness));
		Assert.Equal(210f, LTProgress.GetBestGradeFloatAttributeForLevel(LTVenue.Lounge, LTGameMode.Story, LTPlaySessionAttribute.BestGradeTime));
		// An equal grade is not better.
		Assert.Equal(50f, LTProgress.GetBestGradeFloatAttributeForLevel(LTVenue.Lounge, LTGameMode.CheeseHunt, LTPlaySessionAttribute.BestGradeIntegrity));
	}

	[Fact]
	public void TheBestTimeIsKeptOnlyWhenLowerWhateverTheGrade()
	{
		LoadFreshProgress();

		// Times 200, 150 and 180 give a best time of 150 from the E run, while the grade time 180
		// belongs to the APlusPlus run.
		LTProgress.OnWholemealLevelCleared(LTVenue.Bedroom, EGrades.A, 90f, 0f, 200f);
		LTProgress.OnWholemealLevelCleared(LTVenue.Bedroom, EGrades.E, 10f, 0f, 150f);
		LTProgress.OnWholemealLevelCleared(LTVenue.Bedroom, EGrades.APlusPlus, 95f, 0f, 180f);
		// For zero gravity, the first value is the one compared as time: min(70, 90) = 70.
		LTProgress.OnZeroGravityLevelCleared(LTVenue.Bedroom, EGrades.C, 70f, 50f, 80f);
		LTProgress.OnZeroGravityLevelCleared(LTVenue.Bedroom, EGrades.D, 90f, 40f, 80f);

		Assert.Equal(150f, LTProgress.GetBestGradeFloatAttributeForLevel(LTVenue.Bedroom, LTGameMode.Story, LTPlaySessionAttribute.BestTime));
		Assert.Equal(180f, LTProgress.GetBestGradeFloatAttributeForLevel(LTVenue.Bedroom, LTGameMode.Story, LTPlaySessionAttribute.BestGradeTime));
		Assert.Equal(70f, LTProgress.GetBestGradeFloatAttributeForLevel(LTVenue.Bedroom, LTGameMode.ZeroGravity, LTPlaySessionAttribute.BestTime));
	}

	[Fact]
	public void ACircuitKeepsTheSplitsOfItsBestTimeAndItsFailsDoNotCountAsCleared()
	{
		LoadFreshProgress();

		// An F run marks the circuit finished but not cleared.
		LTProgress.OnCircuitLevelCleared(LTVenue.Garden, EGrades.F, 100f, new List<float> { 30f, 60f, 90f });
		Assert.True(LTProgress.HasFinishedCircuitLevel(LTVenue.Garden));
		Assert.False(LTProgress.HasLevelBeenCleared(LTVenue.Garden, LTGameMode.Circuit));

		// B at 80 with splits 25/50, then A at 85 with 20/40: the grade becomes A, but the splits
		// stay those of the faster 80 run, which replaced the first run's 30/60/90.
		LTProgress.OnCircuitLevelCleared(LTVenue.Garden, EGrades.B, 80f, new List<float> { 25f, 50f });
		LTProgress.OnCircuitLevelCleared(LTVenue.Garden, EGrades.A, 85f, new List<float> { 20f, 40f });

		Assert.True(LTProgress.HasLevelBeenCleared(LTVenue.Garden, LTGameMode.Circuit));
		Assert.Equal(EGrades.A, LTProgress.GetBestGradeForLevel(LTVenue.Garden, LTGameMode.Circuit));
		Assert.Equal(25f, LTProgress.GetBestSplitTimeForLevel(LTVenue.Garden, 0));
		Assert.Equal(50f, LTProgress.GetBestSplitTimeForLevel(LTVenue.Garden, 1));
		// The third split of the slower run is gone.
		Assert.Equal(-1f, LTProgress.GetBestSplitTimeForLevel(LTVenue.Garden, 2));
	}

	[Fact]
	public void EveryVenueOfTheProgressionIsUnlockedAsWritten()
	{
		LoadFreshProgress();

		// On a fresh save, each listed mode and the PetrolStation venue are already unlocked.
		foreach (var mode in new[] { LTGameMode.Story, LTGameMode.CheeseHunt, LTGameMode.FreeRoam, LTGameMode.Demolish, LTGameMode.Circuit, LTGameMode.ZeroGravity })
		{
			Assert.True(LTProgress.HasUnlockedMode(mode));
			Assert.True(LTProgress.IsLevelUnlocked(LTVenue.PetrolStation, mode));
		}
		// Story's last unlocked venue is Epilogue and Demolish's is PetrolStation; GetNextVenue
		// returns null after Epilogue.
		Assert.Equal(LTVenue.Epilogue, LTProgress.GetLastUnlockedVenue(LTGameMode.Story));
		Assert.Equal(LTVenue.PetrolStation, LTProgress.GetLastUnlockedVenue(LTGameMode.Demolish));
		Assert.Equal(LTVenue.Kitchen, LTProgress.GetNextVenue(LTVenue.Tutorial));
		Assert.Equal(LTVenue.Bedroom, LTProgress.GetNextVenue(LTVenue.Lounge));
		Assert.Null(LTProgress.GetNextVenue(LTVenue.Epilogue));
	}

	[Fact]
	public void TheMay4thLevelUnlocksWhenTheStoryKitchenIsCleared()
	{
		LoadFreshProgress();
		Assert.False(LTProgress.IsMay4thLevelUnlocked());

		// Even an E grade in the story kitchen unlocks it.
		LTProgress.OnWholemealLevelCleared(LTVenue.Kitchen, EGrades.E, 10f, 0f, 500f);

		Assert.True(LTProgress.IsMay4thLevelUnlocked());
	}

	[Fact]
	public void TheTutorialEpilogueAndPlayedFlagsAreKeptInTheSave()
	{
		LoadFreshProgress();
		LTProgress.OnTutorialCompleted();
		LTProgress.OnEpilogueCompleted();
		LTProgress.OnLevelPlayed(LTGameMode.Demolish, LTVenue.Garage, true);
		// Saved and then loaded again from disk, so the flags must be written to the file.
		LTProgress.Save();

		LTProgress.Load();

		Assert.True(LTProgress.HasTutorialBeenCompleted);
		Assert.True(LTProgress.HasEpilogueBeenCompleted);
		Assert.True(LTProgress.HasLevelBeenPlayed(LTGameMode.Demolish, LTVenue.Garage));
		// Played flags are kept per mode and venue.
		Assert.False(LTProgress.HasLevelBeenPlayed(LTGameMode.Story, LTVenue.Garage));
	}

	[Fact]
	public void ProgressionCountsSixPointsLessTheBestGradeForEachClearedVenue()
	{
		LoadFreshProgress();
		// APlusPlus scores 6 points and C scores 3, so progression is 9 / 42 ≈ 0.214, checked to
		// five decimals.
		LTProgress.OnDemolishModeLevelCleared(LTVenue.Kitchen, EGrades.APlusPlus, 1f);
		LTProgress.OnDemolishModeLevelCleared(LTVenue.Lounge, EGrades.C, 1f);

		Assert.Equal((6f + 3f) / 42f, LTProgress.GetProgressionForMode(LTGameMode.Demolish), 5);
	}

	[Fact]
	public void TheResetSaveCommandEmptiesTheSaveFile()
	{
		LoadFreshProgress();
		LTProgress.OnCheeseHuntLevelCleared(LTVenue.Kitchen, EGrades.A, 100f, 50f);
		// The clear reaches the file with no Save call, so each clear writes the file at once.
		Assert.Contains("KitchenCheeseHuntBestGrade", ReadSave().Contents);

		Assert.True(new ResetSaveConsoleCommand().Execute(new List<string>()).Succeeded);

		Assert.DoesNotContain("KitchenCheeseHuntBestGrade", ReadSave().Contents);
		LTProgress.Load();
		Assert.False(LTProgress.HasLevelBeenCleared(LTVenue.Kitchen, LTGameMode.CheeseHunt));
	}

	/// <summary>
	/// Types the text, then runs one frame so the game handles that input.
	/// </summary>
	private static void TypeFrame(string text)
	{
		InputFeed.Type(text);
		EngineLoop.Step();
	}

	[Fact]
	public void FromTheStartAClearedLevelSurvivesARestartAndTheConsolesResetSaveEmptiesIt()
	{
		Host.Boot.Start();
		EngineLoop.Step(10);
		// The start's Steam stand-in connects, and the game loads its save on connecting.
		Assert.True(LTProgress.IsLoaded);

		// As the Story play state records a clear, and its exit saves.
		LTProgress.OnWholemealLevelCleared(LTVenue.Garage, EGrades.A, 90f, 200f, 100f);
		LTProgress.Save();
		Assert.Contains("GarageStoryBestGrade", ReadSave().Contents);
		// Cleared after the last save: lost with the program.
		LTProgress.OnWholemealLevelCleared(LTVenue.Lounge, EGrades.A, 90f, 200f, 100f);

		// Resetting the loop and booting again acts as a restart: the second boot reads LTProgress
		// back from save.dat.
		EngineLoop.Reset();
		Host.Boot.Start();
		EngineLoop.Step(10);

		Assert.True(LTProgress.HasLevelBeenCleared(LTVenue.Garage, LTGameMode.Story));
		Assert.Equal(EGrades.A, LTProgress.GetBestGradeForLevel(LTVenue.Garage, LTGameMode.Story));
		Assert.False(LTProgress.HasLevelBeenCleared(LTVenue.Lounge, LTGameMode.Story));

		// The backquote, the command name and a newline, each typed in its own frame, run
		// ResetSave through the in-game console.
		TypeFrame("`");
		TypeFrame("ResetSave");
		TypeFrame("\n");

		Assert.False(LTProgress.HasLevelBeenCleared(LTVenue.Garage, LTGameMode.Story));
		Assert.DoesNotContain("GarageStoryBestGrade", ReadSave().Contents);
	}

	/// <summary>
	/// Starts the Steam stand-in as the boot scene's SteamworksDotNet does, with no achievement
	/// unlocked, and registers the achievements service as the start does.
	/// </summary>
	private static AchievementsService StartSteamAchievements()
	{
		new GameObject("Steamworks").AddComponent<SteamworksDotNet>();
		EngineLoop.Step();
		Assert.True(SteamworksDotNet.Initialized);
		// The reset runs first, so no achievement set by an earlier test remains.
		Assert.True(new ResetSteamStatsAndAchievementsCommand().Execute(new List<string>()).Succeeded);

		var service = new AchievementsService(new SteamAchievementsProvider());
		GameServices.Register(service);
		return service;
	}

	private static bool SteamHasAchievement(LTAchievements achievement)
	{
		bool achieved;
		Steamworks.SteamUserStats.GetAchievement(achievement.ToString(), out achieved);
		return achieved;
	}

	[Fact]
	public void AnAchievementUnlockedThroughTheServiceReachesSteamOnceItsStatsHaveArrived()
	{
		var service = StartSteamAchievements();

		GameServices.Try<AchievementsService>(s => s.UnlockAchievement(LTAchievements.KnockSaltDown));
		// Held until Steam has answered with the user's stats, on the next frame's callbacks.
		Assert.False(SteamHasAchievement(LTAchievements.KnockSaltDown));
		// One frame delivers the stats, and the held unlock reaches Steam.
		EngineLoop.Step();
		Assert.True(SteamHasAchievement(LTAchievements.KnockSaltDown));

		// Once the stats have arrived, an unlock reaches Steam at once, with no frame in between.
		service.UnlockAchievement(LTAchievements.LaunchRocket);
		Assert.True(SteamHasAchievement(LTAchievements.LaunchRocket));
		Assert.False(SteamHasAchievement(LTAchievements.StartCar));
	}

	[Fact]
	public void ALevelClearEarnsTheAchievementsOfItsGradeAndOfTheModesRecordedProgress()
	{
		LoadFreshProgress();
		var service = StartSteamAchievements();
		EngineLoop.Step();

		var venues = new[] { LTVenue.Kitchen, LTVenue.Lounge, LTVenue.Bedroom, LTVenue.Bathroom, LTVenue.Garage, LTVenue.Garden };
		// Six venues cleared at APlusPlus, each recorded both in LTProgress and on the service,
		// with false as the service's second argument.
		foreach (var venue in venues)
		{
			LTProgress.OnCheeseHuntLevelCleared(venue, EGrades.APlusPlus, 50f, 40f);
			service.OnCheeseHuntLevelCleared(EGrades.APlusPlus, false);
		}
		Assert.True(SteamHasAchievement(LTAchievements.APPOneCheeseHuntLevel));
		Assert.False(SteamHasAchievement(LTAchievements.CheeseHuntRunFullIntegrity));
		Assert.False(SteamHasAchievement(LTAchievements.CompleteAllCheeseHuntLevels));

		// PetrolStation cleared with B and true: the completion and integrity achievements unlock,
		// but not the all-APlusPlus one, since this clear is a B.
		LTProgress.OnCheeseHuntLevelCleared(LTVenue.PetrolStation, EGrades.B, 100f, 40f);
		service.OnCheeseHuntLevelCleared(EGrades.B, true);

		Assert.True(SteamHasAchievement(LTAchievements.CheeseHuntRunFullIntegrity));
		Assert.True(SteamHasAchievement(LTAchievements.CompleteAllCheeseHuntLevels));
		Assert.False(SteamHasAchievement(LTAchievements.APPAllCheeseHuntLevels));
		Assert.False(SteamHasAchievement(LTAchievements.CompleteAllStoryLevels));
	}

	[Fact]
	public void PreferencesAreKeptAcrossAReload()
	{
		// 0.6 is the default in a fresh folder.
		Assert.Equal(0.6f, Preferences.MouseViewSensitivity);
		Preferences.MouseViewSensitivity = 0.25f;
		Preferences.InvertCameraYAxis = true;
		Preferences.SavedGamepadIcons = 1;
		Preferences.HapticFeedbackEnabled = false;

		// Another player's data folder has its own preferences; back in ours, they are read from its file.
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", _dataFolder + "-other");
		Assert.Equal(0.6f, Preferences.MouseViewSensitivity);
		Assert.False(Preferences.InvertCameraYAxis);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", _dataFolder);

		// No save call is made, so the setters above must write to the folder's file themselves.
		Assert.Equal(0.25f, Preferences.MouseViewSensitivity);
		Assert.True(Preferences.InvertCameraYAxis);
		Assert.False(Preferences.InvertCameraXAxis);
		Assert.Equal(1, Preferences.SavedGamepadIcons);
		Assert.False(Preferences.HapticFeedbackEnabled);
	}
}
