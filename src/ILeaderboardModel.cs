using ZenriVik.Leaderboards;

/// <summary>
/// A local cache of one leaderboard's entries, filled from the leaderboard service.
/// </summary>
public interface ILeaderboardModel
{
	/// <summary>
	/// Raised when the model has received new entries.
	/// </summary>
	event System.Action Updated;

	/// <summary>
	/// The entry that represents the user.
	/// </summary>
	LeaderboardEntry PivotEntry { get; set; }

	bool IsLoading { get; }

	void Clear();

	void Add(LeaderboardEntry entry);
}
