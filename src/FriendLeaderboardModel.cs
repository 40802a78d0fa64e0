using ZenriVik.Leaderboards;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FriendLeaderboardModel : ILeaderboardModel
{
    List<ZenriVik.Leaderboards.LeaderboardEntry> m_dataset = new List<ZenriVik.Leaderboards.LeaderboardEntry>();
    private string m_boardName;

    private static LeaderboardEntryComparer s_comparer = new LeaderboardEntryComparer();

    public event System.Action Updated;

    /// <summary>
    /// The entry that represents the user.
    /// </summary>
    public LeaderboardEntry PivotEntry
    { get; set; }

    public bool IsLoading
    { get; protected set; }

    /// <summary>
    /// Add an entry to the dataset.
    /// </summary>
    /// <param name="entry">An leaderboard entry containing different bits of info.</param>
    public void Add(LeaderboardEntry entry)
    {
        if (m_dataset.FindIndex(e => s_comparer.Compare(e, entry) == 0) < 0)
        {
            m_dataset.Add(entry);
        }
    }

    public string BoardName
    {
        get
        {
            return m_boardName;
        }
        set
        {
            if (m_boardName == value)
            {
                return;
            }

            m_boardName = value;
            PivotEntry = null;
            Clear();
            Fetch();
        }
    }

    /// <summary>
    /// Fetches a sub-collection of the dataset given a range in ranks.
    /// If the dataset has not been populated, it will fetch that information.
    /// </summary>
    /// <param name="min">The min rank.</param>
    /// <param name="max">The max rank.</param>
    public void FetchEntries(int min, int max, System.Action<List<LeaderboardEntry>> callback)
    {
        if (m_dataset.Count > 0)
        {
            max = Math.Min(max, m_dataset.Count);
            min = Math.Max(min, 1);

            if (min > m_dataset.Count)
            {
                min = m_dataset.Count;
            }
            try
            {
                var data = m_dataset.GetRange(min - 1, max - min + 1);
                if (callback != null)
                {
                    callback(data.ToList());
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        else
        {
            Action onLoaded = () =>
            {
                if (m_dataset.Count == 0)
                {
                    if (callback != null)
                    {
                        callback(new List<LeaderboardEntry>());
                    }
                    return;
                }

                max = Math.Min(max, m_dataset.Count);
                min = Math.Max(min, 1);

                if (min > m_dataset.Count)
                {
                    min = m_dataset.Count;
                }

                var data = m_dataset.GetRange(min - 1, max - min + 1);
                if (callback != null)
                {
                    callback(data);
                }
            };
            LoadFriendBoard(BoardName, onLoaded);
        }
    }

    /// <summary>
    /// Clear the dataset but pivot entry is left intact.
    /// </summary>
    public void Clear()
    {
        m_dataset.Clear();
    }

    /// <summary>
    /// Reloads the dataset.
    /// </summary>
    public void Fetch()
    {
        LoadFriendBoard(BoardName, null);
    }

    void LoadFriendBoard(string boardName, System.Action onLoaded)
    {
        IsLoading = true;
        Server.Remote.Request<ZenriVik.Server.Leaderboard.LeaderboardService>(
            service =>
            {
                service.GetAllFriendsScoreBoardEntries(
                    boardName,
                    ts =>
                    {
                        this.Clear();
                        LeaderboardModel.UpdateModel(this, ts);
                        IsLoading = false;

                        if (this.Updated != null)
                        {
                            this.Updated();
                        }

                        if (onLoaded != null)
                        {
                            onLoaded();
                        }
                    });
            },
            delegate()
            {
                // error: finish loading with the current data
                IsLoading = false;
                if (onLoaded != null)
                {
                    onLoaded();
                }
            });
    }
}
