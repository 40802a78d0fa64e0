/*
 * Checks game rules by building small scenes from plain game objects and assets, stepping them
 * frame by frame through EngineLoop, and asserting on grades, scores, timers and events. The
 * constructor and Dispose both call ResetStatics, so each test starts from a reset engine loop
 * with no registered LTGame or GameManager and no counted losses. Most objects are created
 * inactive, their private fields are filled through SetField or reflection, and only then are they
 * enabled or stepped. InstallGame registers an LTGame whose GameModes holds the given mode assets,
 * and the grade tests use it to look up a level's thresholds by venue. Each EngineLoop.Step is
 * treated as 1/60 s, as 294 frames for 4.9 s shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;
using ZenriVik;

/// <summary>
/// Gameplay rules of the bread and the modes, as the first commit states them.
/// </summary>
public class GameplayTests : IDisposable
{
	[Fact]
	public void Edibility_IsClampedToZeroAndAHundred_AndReportsEachDrop()
	{
		// A new edibility starts at 100. The drop of 30 reports 70, and the drop of 500 clamps and
		// reports 0. The rise of 1000 clamps to 100 without raising Decreased, so only two drops
		// are recorded.
		var edibility = new BreadEdibility();
		var drops = new List<float>();
		edibility.Decreased += e => drops.Add(e.Percent);

		edibility.Percent -= 30f;
		edibility.Percent -= 500f;
		edibility.Percent += 1000f;

		Assert.Equal(new List<float> { 70f, 0f }, drops);
		Assert.Equal(100f, edibility.Percent);
	}

	[Fact]
	public void Edibility_DoesNotChange_WhileTheBreadIsInvincible()
	{
		var edibility = new BreadEdibility();
		// Touching the cheat makes the bread invincible, so the later assignment of 10 is ignored;
		// once IsInvincible is cleared, the same assignment goes through.
		edibility.OnTouchedInvincibilityCheat();

		edibility.Percent = 10f;

		Assert.True(edibility.IsInvincible);
		Assert.Equal(100f, edibility.Percent);

		edibility.IsInvincible = false;
		edibility.Percent = 10f;
		Assert.Equal(10f, edibility.Percent);
	}

	[Fact]
	public void Edibility_DoesNotChange_InGodMode()
	{
		var edibility = new BreadEdibility();
		// God mode is a static flag, so the finally block clears it even when an assertion fails;
		// otherwise every later test would run with edibility changes ignored.
		GodModeConsoleCommand.IsInGodMode = true;
		try
		{
			edibility.Percent = 0f;
			Assert.Equal(100f, edibility.Percent);
		}
		finally
		{
			GodModeConsoleCommand.IsInGodMode = false;
		}
	}
	#region Set-up shared by the rules below

	// Each test starts and ends with an empty engine, no LTGame or GameManager singleton and no
	// losses counted towards the invincibility offer.
	public GameplayTests()
	{
		ResetStatics();
	}

	public void Dispose()
	{
		ResetStatics();
	}

	private static void ResetStatics()
	{
		EngineLoop.Reset();
		Singleton.Clear<LTGame>();
		Singleton.Clear<GameManager>();
		// Besides its Singleton entry, GameManager keeps a private static _instance, which is
		// nulled through reflection so one test's manager is not found by the next.
		typeof(GameManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		// The loss count lives in two private statics, the last venue lost and a uint count of
		// losses there in a row; setting them to null and 0u means no test inherits losses.
		typeof(InvincibilityCheat).GetField("_lastVenueLost", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		typeof(InvincibilityCheat).GetField("_timesLastVenueLost", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0u);
	}

	private static void SetField(object target, string name, object value)
	{
		Type type = target.GetType();
		FieldInfo field = null;
		// Type.GetField with Instance does not return private fields declared on a base class, so
		// the loop climbs BaseType until some type declares the name. If none does, field stays
		// null and SetValue throws NullReferenceException.
		while (field == null && type != null)
		{
			field = type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			type = type.BaseType;
		}
		field.SetValue(target, value);
	}

	// An LTGame (left unwoken, as the scene's other objects are not there) holding a GameModes
	// whose declarations are the given mode assets, each with the given level.
	private static LTGame InstallGame(params (GameModeAsset mode, object levels)[] modes)
	{
		GameObject root = new GameObject("LTGame");
		root.SetActive(false);
		LTGame game = root.AddComponent<LTGame>();
		Singleton.Set<LTGame>(game);

		GameObject modesObject = new GameObject("GameModes");
		modesObject.SetActive(false);
		GameModes gameModes = modesObject.AddComponent<GameModes>();
		gameModes.Declerations = new List<GameModeAsset>();
		// Each level list arrives as object because every mode asset keeps its own list type in
		// its private _levels field, for example List<StoryLevelAsset> or List<CheeseLevelAsset>.
		foreach (var (mode, levels) in modes)
		{
			SetField(mode, "_levels", levels);
			gameModes.Declerations.Add(mode);
		}
		// GameModes is activated only after Declerations holds every mode, so its activation sees
		// the full list; the LTGame root itself stays inactive.
		modesObject.SetActive(true);
		game.GameModes = gameModes;
		return game;
	}

	private static T Level<T>(LTVenue venue) where T : LevelAsset
	{
		T level = ScriptableObject.CreateInstance<T>();
		// The grade tests pass this same venue to LTScore, which finds the level's thresholds
		// among the installed modes by it.
		level.Venue = venue;
		return level;
	}

	#endregion

	#region Each mode's end and grade

	[Fact]
	public void StoryGrade_StartsAtE_GainsOneGradePerMetCriterion_AndIsEWithTheInvincibilityCheat()
	{
		// Five criteria each raise the grade one step from E: easy par time, par time, easy
		// edibility, edibility and toast quality. All five give APlusPlus. The C case meets only
		// easy par (90 ≤ 120) and easy edibility (60 ≥ 50), giving two steps: E, D, C.
		StoryLevelAsset level = Level<StoryLevelAsset>(LTVenue.Kitchen);
		level.EasyParTime = 120f;
		level.ScoreParTimeInSeconds = 60f;
		level.EasyEdibilityThreshold = 50;
		level.EdibilityThreshold = 80;
		level.ToastQualityThreshold = 70;
		InstallGame((ScriptableObject.CreateInstance<StoryModeAsset>(), new List<StoryLevelAsset> { level }));

		// Every threshold met exactly.
		Assert.Equal(EGrades.APlusPlus, LTScore.CalculateStoryGrade(LTVenue.Kitchen, 60f, 80, 70, true, false));
		// Easy par time and easy edibility only.
		Assert.Equal(EGrades.C, LTScore.CalculateStoryGrade(LTVenue.Kitchen, 90f, 60, 69, true, false));
		Assert.Equal(EGrades.E, LTScore.CalculateStoryGrade(LTVenue.Kitchen, 121f, 49, 0, true, false));
		// With the last flag true, which the test name ties to the invincibility cheat, the grade
		// is E even though every threshold is met.
		Assert.Equal(EGrades.E, LTScore.CalculateStoryGrade(LTVenue.Kitchen, 60f, 80, 70, true, true));
	}

	[Fact]
	public void CheeseHuntGrade_IsTheFirstTimeTierBeatenStrictly_ElseE()
	{
		CheeseLevelAsset level = Level<CheeseLevelAsset>(LTVenue.Lounge);
		level.CheeseAPlusPlus = 30f;
		level.CheeseA = 40f;
		level.CheeseB = 50f;
		level.CheeseC = 60f;
		level.CheeseD = 70f;
		InstallGame((ScriptableObject.CreateInstance<CheeseModeAsset>(), new List<CheeseLevelAsset> { level }));

		// Tiers are checked from the fastest, and a time must be strictly under a tier. 30 s
		// equals the APlusPlus limit, so it falls to A; 40 gives B; 70, equal to D's limit, gives
		// E.
		Assert.Equal(EGrades.APlusPlus, LTScore.GetCheeseGradeFromTime(29.9f, LTVenue.Lounge));
		Assert.Equal(EGrades.A, LTScore.GetCheeseGradeFromTime(30f, LTVenue.Lounge));
		Assert.Equal(EGrades.B, LTScore.GetCheeseGradeFromTime(40f, LTVenue.Lounge));
		Assert.Equal(EGrades.D, LTScore.GetCheeseGradeFromTime(69.9f, LTVenue.Lounge));
		Assert.Equal(EGrades.E, LTScore.GetCheeseGradeFromTime(70f, LTVenue.Lounge));
	}

	[Fact]
	public void ZeroGravityGrade_GainsOneGradePerMetCriterion_FuelCountingWhenAtMostItsThreshold()
	{
		ZeroGravityModeLevelAsset level = Level<ZeroGravityModeLevelAsset>(LTVenue.Bedroom);
		level.EasyParTime = 120f;
		level.ScoreParTimeInSeconds = 60f;
		level.EdibilityThreshold = 80;
		level.ToastQualityThreshold = 70;
		level.FuelThreshold = 25f;
		InstallGame((ScriptableObject.CreateInstance<ZeroGravityModeAsset>(), new List<ZeroGravityModeLevelAsset> { level }));

		// The criteria are easy par, par, edibility, toast quality and fuel, each one step from E.
		// Fuel is met when the fuel used is at most FuelThreshold, so 10 alone raises E to D.
		Assert.Equal(EGrades.APlusPlus, LTScore.GetZeroGravityGrade(LTVenue.Bedroom, 60f, 80, 70, 25f));
		// Only the fuel used stays within its threshold.
		Assert.Equal(EGrades.D, LTScore.GetZeroGravityGrade(LTVenue.Bedroom, 121f, 79, 69, 10f));
		// 25.1 is just over the fuel threshold of 25 and every other value misses too, so no step
		// is gained.
		Assert.Equal(EGrades.E, LTScore.GetZeroGravityGrade(LTVenue.Bedroom, 121f, 79, 69, 25.1f));
	}

	[Fact]
	public void PointToPointGrade_GainsOneGradePerMetCriterion_AndIsEWithTheInvincibilityCheat()
	{
		PointToPointModeLevelAsset level = Level<PointToPointModeLevelAsset>(LTVenue.Garage);
		level.ScoreParTimeInSeconds = 60f;
		level.EdibilityThreshold = 50;
		InstallGame((ScriptableObject.CreateInstance<PointToPointModeAsset>(), new List<PointToPointModeLevelAsset> { level }));

		// Par time, edibility and the three boolean flags make five criteria. At 61 s and 49
		// edibility only the three flags count, giving E, D, C, B.
		Assert.Equal(EGrades.APlusPlus, LTScore.CalculateTf2Grade(LTVenue.Garage, 60f, 50, true, true, true, false));
		Assert.Equal(EGrades.B, LTScore.CalculateTf2Grade(LTVenue.Garage, 61f, 49, true, true, true, false));
		Assert.Equal(EGrades.E, LTScore.CalculateTf2Grade(LTVenue.Garage, 61f, 49, false, false, false, false));
		// The final flag set to true forces E even though every criterion is met.
		Assert.Equal(EGrades.E, LTScore.CalculateTf2Grade(LTVenue.Garage, 60f, 50, true, true, true, true));
	}

	[Fact]
	public void Demolish_AComboIsCommittedAsMultiplierTimesBaseAfterFiveQuietSeconds_AndTheScoreIsGradedByThreshold()
	{
		// While a combo runs, Score is base times multiplier. Two AddScore calls of 500 make a
		// base of 1000, and the multiplier starts at 1 and gains 1 twice, so 1000 x 3 = 3000 with
		// nothing committed yet.
		var scoring = new DemolishModeScoring();
		scoring.Clear();
		scoring.AddScore(500);
		scoring.AddMultiplier(1f);
		scoring.AddScore(500);
		scoring.AddMultiplier(1f);
		Assert.Equal(3000L, scoring.Score);

		// 4.9 s of play: still the running combo.
		for (int frame = 0; frame < 294; frame++)
		{
			// 294 frames of 1/60 s are 4.9 s without new score, so nothing is committed yet.
			// Twelve more reach 5.1 s: the combo is committed, the multiplier returns to 1 and the
			// base to 0.
			EngineLoop.Step();
			scoring.Execute();
		}
		Assert.Equal(0L, scoring.CommitedScore);
		for (int frame = 0; frame < 12; frame++)
		{
			EngineLoop.Step();
			scoring.Execute();
		}
		Assert.Equal(3000L, scoring.CommitedScore);
		Assert.Equal(1L, scoring.CurrentMultiplier);
		Assert.Equal(0L, scoring.CurrentBaseScore);

		DemolishLevelAsset level = ScriptableObject.CreateInstance<DemolishLevelAsset>();
		// Scores grade by the highest threshold reached. 3000 equals C's threshold; 7999 is under
		// A's 8000, so it gives B; 499, though below F's 500, still grades F.
		level.Scoring = new GradeScores { APlusPlus = 10000, A = 8000, B = 6000, C = 3000, D = 2000, E = 1000, F = 500 };
		Assert.Equal(EGrades.C, level.GradeScore(scoring.Score));
		Assert.Equal(EGrades.B, level.GradeScore(7999));
		Assert.Equal(EGrades.F, level.GradeScore(499));
	}

	[Fact]
	public void Countdown_ExpiresOnceWhenItsDurationOfGameTimeHasPassed()
	{
		// 59 frames are about 0.983 s, short of the 1 s duration. Thirty more reach about 1.483 s:
		// Expired fires once, and RemainingTime is held at 0 rather than going negative.
		var timer = new CountdownTimer(1f);
		int expired = 0;
		timer.Expired += () => expired++;
		timer.StartTimer();

		for (int frame = 0; frame < 59; frame++)
		{
			EngineLoop.Step();
			timer.Update();
		}
		Assert.Equal(0, expired);
		Assert.True(timer.RemainingTime > 0f);

		for (int frame = 0; frame < 30; frame++)
		{
			EngineLoop.Step();
			timer.Update();
		}
		Assert.Equal(1, expired);
		Assert.Equal(0f, timer.RemainingTime);
	}

	[Fact]
	public void CircuitGrade_IsTheFirstTimeTierReachedInclusively_ElseF()
	{
		CircuitModeLevelAsset level = ScriptableObject.CreateInstance<CircuitModeLevelAsset>();
		// Times are graded inclusively from the fastest tier. 60 is APlusPlus, 60.5 is within A's
		// 70, 110 is exactly E, and 120 or anything slower is F.
		level.Scoring = new GradeScores { APlusPlus = 60, A = 70, B = 80, C = 90, D = 100, E = 110, F = 120 };

		Assert.Equal(EGrades.APlusPlus, level.GradeTime(60f));
		Assert.Equal(EGrades.A, level.GradeTime(60.5f));
		Assert.Equal(EGrades.E, level.GradeTime(110f));
		Assert.Equal(EGrades.F, level.GradeTime(120f));
		Assert.Equal(EGrades.F, level.GradeTime(121f));
	}

	#endregion

	#region Bread health

	[Fact]
	public void Bread_HasCoverageToFinish_WhenEachSideAveragesSeventyPercent_EachSectionCountingAtMostFull()
	{
		// The bread stays inactive, so neither component runs Awake or OnEnable. Coverage is then
		// read from the texture's private per-section dictionary once _texture is wired into
		// BreadHealth.
		GameObject bread = new GameObject("Bread");
		bread.SetActive(false);
		DynamicBreadTexture texture = bread.AddComponent<DynamicBreadTexture>();
		BreadHealth health = bread.AddComponent<BreadHealth>();
		SetField(health, "_texture", texture);
		var states = (Dictionary<DynamicBreadTexture.BreadSection, float>)typeof(DynamicBreadTexture)
			.GetField("_toastingStatePerSection", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(texture);
		// Sections whose enum name starts with 'T' get the top value and all others the bottom
		// value, so each side's average is exactly the value given.
		void Toast(float top, float bottom)
		{
			foreach (DynamicBreadTexture.BreadSection section in Enum.GetValues(typeof(DynamicBreadTexture.BreadSection)))
			{
				states[section] = section.ToString()[0] == 'T' ? top : bottom;
			}
		}

		Toast(0.7f, 0.7f);
		Assert.True(health.HasMinimumCoverageToFinishLevel);

		// A bottom of 0.69 misses the 0.7 average, so the top alone passes but the bread as a
		// whole does not.
		Toast(0.7f, 0.69f);
		Assert.True(health.HasMinimumCoverageToFinishLevelOnTop);
		Assert.False(health.HasMinimumCoverageToFinishLevel);

		// One section at 0, the others at 0.8: the side averages 0.7.
		Toast(0.8f, 0.8f);
		states[DynamicBreadTexture.BreadSection.TBL] = 0f;
		Assert.True(health.HasMinimumCoverageToFinishLevel);

		// A burnt-through section counts as full only: (1 + 7 x 0.6) / 8 = 0.65.
		Toast(0.6f, 0.8f);
		states[DynamicBreadTexture.BreadSection.TBL] = 5f;
		Assert.False(health.HasMinimumCoverageToFinishLevelOnTop);
	}

	#endregion

	#region Smashing rate

	[Fact]
	public void Smashing_LetsAtMostTheSetNumberOfSmashesThroughPerInterval_OnlyWhilePlayable()
	{
		// The manager is registered but left inactive, and its inGame flag is set by hand below to
		// switch play on.
		GameObject managerObject = new GameObject("GameManager");
		managerObject.SetActive(false);
		GameManager manager = managerObject.AddComponent<GameManager>();
		Singleton.Set<GameManager>(manager);

		SmashingService service = new GameObject("SmashingService").AddComponent<SmashingService>();
		// Two smashes are allowed per one-second interval. Once play starts, the first 50 frames
		// let two through; 15 more frames (65 in all, past one second) let two more through; the
		// fifth smash waits for the following interval.
		SetField(service, "_smashesPerInterval", 2f);
		SetField(service, "_minSmashInterval", 1f);
		EngineLoop.Step();
		service.RestartService();

		GameObject smashables = new GameObject("Smashables");
		smashables.SetActive(false);
		int smashed = 0;
		// Five Smashable components share one inactive object, whose own transform serves as their
		// smashedPrefab. Each queued callback counts a smash that went through.
		for (int i = 0; i < 5; i++)
		{
			Smashable smashable = smashables.AddComponent<Smashable>();
			smashable.smashedPrefab = smashables.transform;
			service.QueueSmash(smashable, () => smashed++);
		}
		// Ten frames pass while inGame is still false, and no queued smash goes through.
		EngineLoop.Step(10);
		Assert.Equal(0, smashed);

		manager.inGame = true;
		EngineLoop.Step(50);
		Assert.Equal(2, smashed);
		EngineLoop.Step(15);
		Assert.Equal(4, smashed);
		EngineLoop.Step(60);
		Assert.Equal(5, smashed);
	}

	#endregion

	#region Invincibility offer

	private static void LoseAt(Level level, LTGameMode mode, LTVenue venue)
	{
		// OnLevelLost gets no arguments and takes the mode and venue from the level placed in
		// LTGame's private m_currentLevel, so that level is changed in place before each loss.
		level.GameMode = mode;
		level.Venue = venue;
		InvincibilityCheat.OnLevelLost();
	}

	// The cheat pickup of a level stays only when the level's venue was lost at least twice in a row.
	private static bool CheatIsOffered()
	{
		// The pickup is created inactive so _toStop can be set before it wakes. After activation
		// and two frames the cheat has either stayed or destroyed itself, and Unity's overloaded
		// != null is false for a destroyed component.
		GameObject pickup = new GameObject("InvincibilityCheat");
		pickup.SetActive(false);
		InvincibilityCheat cheat = pickup.AddComponent<InvincibilityCheat>();
		SetField(cheat, "_toStop", new GameObject("Sparkles").AddComponent<ParticleSystem>());
		pickup.SetActive(true);
		EngineLoop.Step(2);
		bool offered = cheat != null;
		// Destroying the pickup and stepping a frame removes it, so each check sees only its own
		// pickup.
		UnityEngine.Object.Destroy(pickup);
		EngineLoop.Step();
		return offered;
	}

	[Fact]
	public void InvincibilityCheat_IsOfferedAfterTwoLossesInARowAtTheSameVenue_InPointToPointAndBounceLabOnly()
	{
		// With no modes, InstallGame only provides the LTGame whose current level the cheat reads.
		LTGame game = InstallGame();
		Level level = new GameObject("Level").AddComponent<Level>();
		SetField(game, "m_currentLevel", level);

		LoseAt(level, LTGameMode.PointToPoint, LTVenue.Garage);
		Assert.False(CheatIsOffered());
		// The second PointToPoint loss at the Garage makes two in a row, so the pickup stays.
		LoseAt(level, LTGameMode.PointToPoint, LTVenue.Garage);
		Assert.True(CheatIsOffered());

		// A win starts the count again.
		InvincibilityCheat.OnLevelWon();
		LoseAt(level, LTGameMode.BounceLab, LTVenue.Garage);
		Assert.False(CheatIsOffered());

		// A loss elsewhere starts it again at that venue.
		LoseAt(level, LTGameMode.BounceLab, LTVenue.Garage);
		LoseAt(level, LTGameMode.BounceLab, LTVenue.Kitchen);
		Assert.False(CheatIsOffered());

		// Story losses are not counted (as the first commit has it).
		LoseAt(level, LTGameMode.Story, LTVenue.Kitchen);
		// The mode is set back to BounceLab so the check runs in a mode that offers the cheat. The
		// Kitchen count is still one, because the Story loss added none.
		level.GameMode = LTGameMode.BounceLab;
		Assert.False(CheatIsOffered());
	}

	#endregion

	#region Epilogue

	[Fact]
	public void Epilogue_TouchingBobPlaysHisShockOnce_AndHandsOverOnlyWhenTheCrashSoundHasEnded()
	{
		// The files object is activated only after every child AudioFile has its clip. Each clip
		// is one second long: 48000 mono samples at 48000 Hz.
		GameObject files = new GameObject("Audio Files");
		files.SetActive(false);
		AudioFileService fileService = files.AddComponent<AudioFileService>();
		foreach (string id in new[] { "CarCrash", "TyreScreech", "CarRunningLoop" })
		{
			GameObject file = new GameObject(id);
			file.transform.SetParent(files.transform, false);
			SetField(file.AddComponent<AudioFile>(), "_clip", AudioClip.Create(id, 48000, 1, 48000, false));
		}
		files.SetActive(true);
		GameServices.Register<IAudioFileService>(fileService);
		GameServices.Register<IAudioService>(new AudioService());
		new GameObject("Audio Handles").AddComponent<AudioHandleManager>();
		LTGame game = InstallGame();
		game.SplashScreenUI = new GameObject("Splash Screen").AddComponent<LoadingScreenUI>();
		RunningCar car = new GameObject("Car").AddComponent<RunningCar>();
		car.SideDriftAdjustIntervalSec = new FloatRange(1f, 2f);
		car.Road = new GameObject("Road").AddComponent<DynamicRoad>();
		// The road is disabled so it does not update during the frames stepped below.
		car.Road.enabled = false;
		car.SteeringWheel = new GameObject("Steering Wheel").AddComponent<CarSteeringWheel>();
		BobTheDriver bob = new GameObject("Bob").AddComponent<BobTheDriver>();
		bob.Car = car;
		bob.DriverAnimator = bob.gameObject.AddComponent<Animator>();
		bob.MaxTurnAngle = 30f;
		bob.LookSpeedRange = new FloatRange(1f, 2f);
		bob.LookUpdateInterval = new FloatRange(1f, 2f);
		SetField(bob, "_engineSfxPosition", bob.transform);
		EngineLoop.Step();

		int handedOver = 0;
		bob.PlayShockSequence(() => handedOver++);
		// The second call comes while the first sequence is running, yet handedOver ends at 1, so
		// the shock plays only once.
		bob.PlayShockSequence(() => handedOver++);
		// The crash sound (a one second clip at a pitch of 0.8 to 1.2) is still playing after 0.8 s; it has ended by 1.5 s.
		EngineLoop.Step(48);
		Assert.Equal(0, handedOver);
		// 90 frames in all are 1.5 s, past the longest play of the clip, 1 / 0.8 = 1.25 s.
		EngineLoop.Step(42);
		Assert.Equal(1, handedOver);
		EngineLoop.Step(60);
		Assert.Equal(1, handedOver);
	}

	#endregion

	#region Space battle

	[Fact]
	public void SpaceBattleGrade_IsEMinusOnePerGoalMet_TimeEdibilityRyeFightersTurretsAndAccuracy()
	{
		// Five goals each raise the grade one step from E: time, edibility, rye fighters killed,
		// turrets killed and accuracy. The screen writes the grade's enum name into its private
		// _punText, which the test reads through reflection.
		GameServices.Register<LocalizationService>(new LocalizationService());
		May4thLevelAsset asset = Level<May4thLevelAsset>(LTVenue.May4th);
		asset.May4thParTime = 60f;
		asset.May4thEdibilityThreshold = 50;
		asset.May4thDeadRyeFightersThreshold = 2;
		asset.May4thDeadTurretsThreshold = 1;
		asset.May4thAccuracyThreshold = 50;
		LTGame game = InstallGame((ScriptableObject.CreateInstance<ZeroGravityModeAsset>(), new List<ZeroGravityModeLevelAsset> { asset }));
		Level level = new GameObject("Level").AddComponent<Level>();
		// The battle is the level of the scene named "iab_may4th".
		level.VenueScene = new GameObject("iab_may4th").AddComponent<Scene>();
		level.VenueScene.SceneName = "iab_may4th";
		level.Bread = new GameObject("Bread").AddComponent<BreadControl>();
		level.Bread.health = level.Bread.gameObject.AddComponent<BreadHealth>();
		SetField(game, "m_currentLevel", level);
		// NewLevel records the May4th venue and the zero gravity mode in the session, matching the
		// installed asset that holds the thresholds.
		game.Session.NewLevel(LTVenue.May4th, LTGameMode.ZeroGravity);
		new GameObject("GameManager").AddComponent<GameManager>();
		PlayerShipControlWithRoll fighter = level.Bread.gameObject.AddComponent<PlayerShipControlWithRoll>();
		// The fighter is disabled so it does not run each frame; its counters are driven directly
		// through its kill, hit and shot methods.
		fighter.enabled = false;
		new GameObject("Battle Clock").AddComponent<May4thCountdownTimer>();
		ZeroGEndScreen screen = Host.Boot.EndScreen<ZeroGravityEndLevelController, ZeroGEndScreen>(new GameObject("UI"), "End Screen")
			.GetComponentInChildren<ZeroGEndScreen>();
		EngineLoop.Step();
		var pun = (UITextUnlocalized)typeof(EndScreen).GetField("_punText", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(screen);

		// In time and edible; one rye fighter short, a turret down, one hit in three shots.
		fighter.OnRyeFighterKilled();
		fighter.OnTurretKilled();
		fighter.OnTargetHit();
		for (int i = 0; i < 3; i++)
		{
			fighter.OnShotFired();
		}
		// Goals met are time, edibility (100 ≥ 50) and turrets (1 ≥ 1). Goals missed are rye
		// fighters (1 < 2) and accuracy (1/3 ≈ 33% < 50). Three steps from E give B.
		screen.SetLabelsToScores(false);
		Assert.Equal("B", pun.Text);

		// The second rye fighter and a second hit: every goal met.
		fighter.OnRyeFighterKilled();
		fighter.OnTargetHit();
		// Two rye fighters and 2/3 ≈ 67% accuracy now meet all five goals.
		screen.SetLabelsToScores(false);
		Assert.Equal("APlusPlus", pun.Text);

		// Inedible: the edibility goal is missed.
		level.Bread.health.edibility.Percent = 49;
		// Edibility 49 is under the threshold of 50, so four goals give A.
		screen.SetLabelsToScores(false);
		Assert.Equal("A", pun.Text);
	}

	[Fact]
	public void SpaceBattle_APlayersBoltCountsAHitOnATurret_AndATurretKillOnlyWithTheHitThatDestroysIt_ForTheFightersGoals()
	{
		GameServices.Register<IAudioFileService>(new GameObject("Audio Files").AddComponent<AudioFileService>());
		GameServices.Register<IAudioService>(new AudioService());
		LTGame game = InstallGame();
		GameObject levelObject = new GameObject("Level");
		Level level = levelObject.AddComponent<Level>();
		level.Bread = new GameObject("Bread").AddComponent<BreadControl>();
		PlayerShipControlWithRoll fighter = level.Bread.gameObject.AddComponent<PlayerShipControlWithRoll>();
		fighter.enabled = false;
		SetField(game, "m_currentLevel", level);
		GameObject turret = new GameObject("Turret");
		turret.AddComponent<Rigidbody>();
		Collider turretCollider = turret.AddComponent<BoxCollider>();
		TurbolaserHealth health = turret.AddComponent<TurbolaserHealth>();
		SetField(health, "_health", 20);
		SetField(health, "_aliveObjects", new GameObject[0]);
		SetField(health, "_deadObjects", new GameObject[0]);

		for (int shot = 0; shot < 3; shot++)
		{
			GameObject boltObject = new GameObject("Bolt");
			boltObject.AddComponent<Rigidbody>();
			BlasterBolt bolt = boltObject.AddComponent<BlasterBolt>();
			SetField(bolt, "_blasterExplosion", new GameObject("Explosion"));
			// PlayerOwned marks the bolt as the player's, so its hits and kills are credited to
			// the fighter on the current level's bread.
			bolt.PlayerOwned = true;
			// SendMessage calls the bolt's OnTriggerEnter directly with the turret's collider, so
			// no physics step is needed.
			boltObject.SendMessage("OnTriggerEnter", turretCollider);
		}

		// Ten damage a bolt: the second kills the turret; the third hits a dead turret (a hit, no second kill).
		Assert.True(health.IsDead);
		Assert.Equal(1, fighter.TurretsKilled);
		Assert.Equal(0, fighter.RyeFightersKilled);
		// No shot of the player's is counted as fired (nothing in the game calls OnShotFired): accuracy stays 0.
		Assert.Equal(0f, fighter.Accuracy);
		for (int i = 0; i < 4; i++)
		{
			fighter.OnShotFired();
		}
		// Each of the three bolts counted a hit, and four shots are now counted, so accuracy is 3
		// / 4 = 0.75.
		Assert.Equal(0.75f, fighter.Accuracy);
	}

	#endregion

	#region Checkpoints

	[Fact]
	public void Checkpoints_FollowTheCourseSplinesControlPoints_AndTheLastHasNoNext()
	{
		// Four control points are built under the spline, and point 1 gets no marker. The list
		// therefore holds the markers of points 0, 2 and 3, the last being a LastCheckpointMarkup.
		GameObject course = new GameObject("Course");
		CurvySpline spline = course.AddComponent<CurvySpline>();
		var checkpoints = new List<CheckpointMarkupBase>();
		for (int i = 0; i < 4; i++)
		{
			GameObject point = new GameObject("CP" + i);
			point.transform.SetParent(course.transform, false);
			point.AddComponent<CurvySplineSegment>();
			// The second control point has no checkpoint.
			if (i == 1)
			{
				continue;
			}
			GameObject marker = new GameObject("Checkpoint" + i);
			marker.transform.SetParent(point.transform, false);
			checkpoints.Add(i == 3 ? marker.AddComponent<LastCheckpointMarkup>() : (CheckpointMarkupBase)marker.AddComponent<CheckpointMarkup>());
		}
		CheckpointList list = new GameObject("Checkpoints").AddComponent<CheckpointList>();
		list._courseSpline = spline;
		// After one frame the list is expected to hold the markers in control-point order,
		// skipping points that have none.
		EngineLoop.Step();

		Assert.Equal(checkpoints, list.ToList());
		Assert.Same(checkpoints[0], list.First);
		Assert.Same(checkpoints[1], list.NextCheckpoint(checkpoints[0]));
		Assert.Same(checkpoints[2], list.NextCheckpoint(checkpoints[1]));
		// The last checkpoint has no next one. IndexOf gives the position in the list (2), not the
		// control point's index (3).
		Assert.Null(list.NextCheckpoint(checkpoints[2]));
		Assert.Equal(2, list.IndexOf(checkpoints[2]));
	}

	#endregion
}
