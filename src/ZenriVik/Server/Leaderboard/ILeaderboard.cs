namespace ZenriVik.Server.Leaderboard
{
	/// <summary>
	/// A leaderboard as its service describes it.
	/// </summary>
	public interface ILeaderboard
	{
		int Id { get; set; }
		string Name { get; set; }
		int EntryCount { get; set; }
	}
}
