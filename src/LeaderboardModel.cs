using ZenriVik.Leaderboards;
using System.Collections.Generic;
using System.Linq;
using System;
using Steamworks;
using System.Runtime.CompilerServices;

/// <summary>
/// Used to cache and manage the fetched records of a leaderboard.
/// </summary>
public abstract class LeaderboardModel
{
    /// <summary>
    /// Invoked whenever the model has retrieved new datasets from its source.
    /// </summary>
    public event Action Updated
    {
        add { m_updated += value; }
        remove { m_updated -= value; }
    }
    private Action m_updated;

    /// <summary>
    /// Handles retrieval of records from the server.
    /// </summary>
    /// <param name="min">The rank boundary from which to start.</param>
    /// <param name="max">The rank boundary from which to end.</param>
    public abstract void FetchEntries(int min, int max, Action<List<LeaderboardEntry>> callback);

    /// <summary>
    /// Gets or sets the pivot entry.
    /// </summary>
    public LeaderboardEntry PivotEntry { get; set; }

    /// <summary>
    /// A complete list of all concrete records contained within the local cache model .
    /// </summary>
    protected LeaderboardEntries m_dataset = new LeaderboardEntries();

    /// <summary>
    /// Whether a fetch request is currently running.
    /// </summary>
    public bool IsLoading { get; protected set; }
            
    public int Count;

    protected void OnFinishedLoading()
    {
        IsLoading = false;

        if (m_updated != null)
        {
            m_updated();
        }
    }

    public LeaderboardEntry FindEntry<T>(Predicate<LeaderboardEntry> criterion)
    {
        return m_dataset.Where(criterion).FirstOrDefault();
    }

    /// <summary>
    /// Adds available fetched record to local cache.
    /// </summary>
    public virtual void Add(LeaderboardEntry entry)
    {
        m_dataset.Add(entry);
    }

    /// <summary>
    /// Adds available fetched records to local cache.
    /// </summary>
    public void AddRange(IEnumerable<LeaderboardEntry> entries)
    {
        m_dataset.Add(entries);
    }

    /// <summary>
    /// Clear the local cache of records.
    /// </summary>
    public void Clear()
    {
        m_dataset.Clear();
        PivotEntry = null;
    }

    public static void UpdateModel(ILeaderboardModel model, IEnumerable<LeaderboardEntry_t> leaderboardEntryTs)
    {
        foreach (var entry in leaderboardEntryTs)
        {
            var newEntry = new LeaderboardEntry
            {
                Rank = entry.m_nGlobalRank,
                PlayerName = SteamFriends.GetFriendPersonaName(entry.m_steamIDUser),
                Score = entry.m_nScore,
                IsUser = entry.m_steamIDUser == SteamUser.GetSteamID()
            };
            if (newEntry.IsUser)
            {
                model.PivotEntry = newEntry;
            }
            model.Add(newEntry);
        }
    }
}
