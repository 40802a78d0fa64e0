/// <summary>
/// A platform's achievements (Steam, Google Play): unlocks one by its id.
/// </summary>
public interface AchievementsProvider
{
	void UnlockAchievement(LTAchievements achievement);
}
