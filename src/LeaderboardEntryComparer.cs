/*
 * Orders leaderboard entries by ascending rank, so rank 3 sorts before rank 7.
 */
using System.Collections.Generic;
using ZenriVik.Leaderboards;

public class LeaderboardEntryComparer : IComparer<LeaderboardEntry>
{
    public int Compare(LeaderboardEntry x, LeaderboardEntry y)
    {
        return x.Rank - y.Rank;
    }
}
