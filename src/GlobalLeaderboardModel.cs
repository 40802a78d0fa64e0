/*
 * Keeps the global leaderboard for one board name and fetches pages of it from the remote
 * leaderboard service. It extends LeaderboardModel and exposes that class's members through
 * ILeaderboardModel. Changing BoardName triggers a user-centred load. FetchEntries answers from
 * the cached dataset when the requested range is non-empty, and otherwise loads that range of
 * standings first. Both loaders merge results through LeaderboardModel.UpdateModel and then run a
 * completion callback. On a request error the callback still runs, so callers always get an
 * answer, built from whatever data is already cached.
 */
using ZenriVik.Leaderboards;
using System;
using System.Collections.Generic;
using System.Linq;

public class GlobalLeaderboardModel : LeaderboardModel, ILeaderboardModel
{
    private string m_boardName;
    public string BoardName
    {
        get
        {
            return m_boardName;
        }
        set
        {
            // Setting the same name again does nothing, so repeated assignments don't send
            // duplicate requests. This setter does not clear the dataset; the controller clears it
            // before assigning a new name.
            if (m_boardName == value)
            {
                return;
            }

            m_boardName = value;
            Fetch();
        }
    }

    /// <summary>
    /// Fetches a sub-collection of the dataset given a range in ranks.
    /// If the dataset has not been populated, it will fetch that information.
    /// </summary>
    /// <param name="min">The min rank.</param>
    /// <param name="max">The max rank.</param>
    public override void FetchEntries(int min, int max, System.Action<List<LeaderboardEntry>> callback)
    {
        // The cache is checked first. If at least one entry falls in the range, the callback runs
        // at once and no request is sent.
        List<ZenriVik.Leaderboards.LeaderboardEntry> data 
                                                        = m_dataset.GetRange(min, max).ToList();
        if (data != null && data.Count > 0)
        {
            if (callback != null)
            {
                callback(data);
            }

            return;
        }

        // This runs after LoadStandings finishes, on success or error, and re-reads the same range
        // from the merged dataset. After an error it may return an empty list.
        Action onLoaded = () =>
        {
            List<ZenriVik.Leaderboards.LeaderboardEntry> d 
                                                        = new List<ZenriVik.Leaderboards.LeaderboardEntry>(m_dataset.GetRange(min, max));
            if (callback != null)
            {
                callback(d);
            }
        };

        LoadStandings(BoardName, min, max, onLoaded);
    }

    /// <summary>
    /// Reloads the dataset.
    /// </summary>
    public void Fetch()
    {
        // This reloads the board around the user, using the fixed argument 6 as passed to
        // GetGlobalUserStanding. Unlike FetchEntries, it passes no callback; listeners learn of
        // new data through OnFinishedLoading.
        LoadUserCentricBoard(BoardName, null);
    }

    void LoadUserCentricBoard(string boardName, System.Action callback)
    {
        IsLoading = true;
        Server.Remote.Request<ZenriVik.Server.Leaderboard.LeaderboardService>(
            service =>
            {
                service.GetGlobalUserStanding(boardName, 
                    6,
                    ts =>
                    {
                        // The response is merged into this model before the callback, so the
                        // callback sees the new entries.
                        LeaderboardModel.UpdateModel(this, ts);
                        OnFinishedLoading();
                        if (callback != null)
                        {
                            callback();
                        }
                    });
            },
            delegate()
            {
                // on error, finish loading without new data
                IsLoading = false;
                if (callback != null)
                {
                    callback();
                }
            });
    }

    void LoadStandings(string boardName, int from, int to, System.Action callback)
    {
        IsLoading = true;
        Server.Remote.Request<ZenriVik.Server.Leaderboard.LeaderboardService>(
            service =>
            {
                // Both bounds are shifted down by one before they are sent. For example, the range
                // 1..11 is requested as 0..10.
                service.GetGlobalScoreBoardEntries(boardName,
                    new Range<int>(from - 1, to - 1),
                    false,
                    ts =>
                    {
                        LeaderboardModel.UpdateModel(this, ts);
                        OnFinishedLoading();
                        if (callback != null)
                        {
                            callback();
                        }
                    });
            },
            delegate()
            {
                // on error, finish loading without new data
                IsLoading = false;
                if (callback != null)
                {
                    callback();
                }
            });
    }

    /// <summary>
    /// The explicit interface members forward to the inherited LeaderboardModel members, so this
    /// class satisfies ILeaderboardModel without redeclaring them.
    /// </summary>
    void ILeaderboardModel.Clear()
    {
        this.Clear();
    }

    LeaderboardEntry ILeaderboardModel.PivotEntry
    {
        get
        {
            return this.PivotEntry;
        }
        set
        {
            this.PivotEntry = value;
        }
    }

    bool ILeaderboardModel.IsLoading
    {
        get
        {
            return this.IsLoading;
        }
    }

    event System.Action ILeaderboardModel.Updated
    {
        add
        {
            this.Updated += value;
        }
        remove
        {
            this.Updated -= value;
        }
    }
}
