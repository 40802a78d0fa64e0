using System.Collections.Generic;
using Prime31;

/// <summary>
/// Google Play achievements (Android). An achievement earned while the player is not signed in
/// waits here; once the cloud save is settled it is sent (ReconcileOfflineAchievements), or dropped
/// when the player chooses to start again (ClearPendingOfflineAchievements).
/// </summary>
public class GooglePlayAchievementsProvider : AchievementsProvider
{
	private static readonly List<LTAchievements> PendingOfflineAchievements = new List<LTAchievements>();

	public void UnlockAchievement(LTAchievements achievement)
	{
		if (!PendingOfflineAchievements.Contains(achievement))
			PendingOfflineAchievements.Add(achievement);

		if (PlayGameServices.isSignedIn())
			ReconcileOfflineAchievements();
	}

	public static void ReconcileOfflineAchievements()
	{
		if (!PlayGameServices.isSignedIn())
			return;

		foreach (var achievement in PendingOfflineAchievements)
			PlayGameServices.unlockAchievement(achievement.ToString(), true);

		PendingOfflineAchievements.Clear();
	}

	public static void ClearPendingOfflineAchievements()
	{
		PendingOfflineAchievements.Clear();
	}
}
