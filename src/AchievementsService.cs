using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's achievements: unlocks them on the platform's provider, and after each cleared level
/// works out which ones the clear earned from the grade, the bread and the recorded progress
/// (LTProgress records the clear before the play states call in here).
/// </summary>
public class AchievementsService : IGameService
{
	/// <summary>
	/// Edibility (percent) at or below which a Story run counts as a low-edibility run.
	/// </summary>
	private const float LowEdibilityPercent = 10f;

	/// <summary>
	/// Share of one side of the bread that must be covered by a spread for that side to count,
	/// the same share as the toast coverage needed to finish a level.
	/// </summary>
	private const float SideCoveredBySpread = BreadHealth.MinimumCoverageToEndLevel;

	private const int BurnersForTwoBurnerToast = 2;

	private readonly AchievementsProvider _provider;

	public AchievementsService(AchievementsProvider provider)
	{
		_provider = provider;
	}

	public void UnlockAchievement(LTAchievements achievement)
	{
		_provider.UnlockAchievement(achievement);
	}

	public void OnStoryLevelCleared(EGrades grade, BreadControl bread)
	{
		OnLevelCleared(LTGameMode.Story, grade);

		if (bread == null)
			return;

		if (bread.InvincibilityCheat)
		{
			UnlockAchievement(LTAchievements.StoryRunWithInvincibilityCheat);
		}
		else if (bread.health != null && bread.health.edibility.Percent >= 100f)
		{
			UnlockAchievement(LTAchievements.StoryRunFullEdibilityWithNoInvincibilityCheat);
		}

		if (bread.health != null && bread.health.edibility.Percent <= LowEdibilityPercent)
			UnlockAchievement(LTAchievements.StoryRunLowEdibility);

		var texture = bread.GetComponent<DynamicBreadTexture>();
		if (texture != null)
		{
			if (texture.jamPercentTop >= SideCoveredBySpread && texture.jamPercentBottom >= SideCoveredBySpread)
				UnlockAchievement(LTAchievements.StoryRunBothSidesWithJam);

			if (texture.butterPercentTop >= SideCoveredBySpread && texture.butterPercentBottom >= SideCoveredBySpread)
				UnlockAchievement(LTAchievements.StoryRunBothSidesWithButter);

			if (texture.NumberOfBurnersUsed >= BurnersForTwoBurnerToast)
				UnlockAchievement(LTAchievements.ToastFromTwoDifferentBurners);
		}
	}

	public void OnCheeseHuntLevelCleared(EGrades grade, bool fullIntegrity)
	{
		OnLevelCleared(LTGameMode.CheeseHunt, grade);

		if (fullIntegrity)
			UnlockAchievement(LTAchievements.CheeseHuntRunFullIntegrity);
	}

	public void OnDemolishLevelCleared(EGrades grade)
	{
		OnLevelCleared(LTGameMode.Demolish, grade);
	}

	public void OnCircuitLevelCleared(EGrades grade)
	{
		OnLevelCleared(LTGameMode.Circuit, grade);
	}

	public void OnZeroGravityLevelCleared(EGrades grade, bool lowFuel)
	{
		OnLevelCleared(LTGameMode.ZeroGravity, grade);

		if (lowFuel)
			UnlockAchievement(LTAchievements.ZeroGravityRunLowFuel);
	}

	/// <summary>
	/// A++ on this level, every level of the mode cleared, and every level of the mode at A++.
	/// A failed grade earns nothing.
	/// </summary>
	private void OnLevelCleared(LTGameMode mode, EGrades grade)
	{
		if (Grades.IsFail(grade))
			return;

		if (grade == EGrades.APlusPlus)
			UnlockAchievement(LTEnumUtils.GetAPlusPlusOneLevelAchievementFor(mode));

		bool allCleared = true;
		bool allAPlusPlus = true;
		foreach (var venue in ModeVenues())
		{
			if (!LTProgress.HasLevelBeenCleared(venue, mode))
			{
				allCleared = false;
				allAPlusPlus = false;
				break;
			}

			if (LTProgress.GetBestGradeForLevel(venue, mode) != EGrades.APlusPlus)
				allAPlusPlus = false;
		}

		if (allCleared)
			UnlockAchievement(LTEnumUtils.GetCompleteAllLevelsAchievementFor(mode));

		if (allAPlusPlus)
			UnlockAchievement(LTEnumUtils.GetAPlusPlusAllLevelsAchievementFor(mode));
	}

	/// <summary>
	/// The venues every mode has: the progression from the first venue up to, not including, the
	/// last one (the Epilogue).
	/// </summary>
	private static IEnumerable<LTVenue> ModeVenues()
	{
		LTVenue? venue = LTProgress.FirstVenue;
		while (venue.HasValue && venue.Value != LTProgress.LastVenue)
		{
			yield return venue.Value;
			venue = LTProgress.GetNextVenue(venue.Value);
		}
	}
}
