/// <summary>
/// Holds the pre-formatted text for one leaderboard row and whether that row belongs to the user.
/// </summary>
public class LeaderboardRecordData
{
    public string Rank;
    public string Name;
    public string Score;
    public bool Highlight;
}
