/*
 * Drives the leaderboard screen. It pairs a global model and a friends model with a
 * LeaderboardView and pages through each with its own PageIterator. Show builds wrapping cursors
 * over venues and unlocked game modes and selects the first board. Each mode or venue change goes
 * through SetLevel: it derives a board id, gives that id to both models, and reloads. When either
 * model raises Updated, the matching view table is rebuilt from the iterator's current page. Show
 * must run before the mode or venue navigation methods, because those enumerators are created
 * there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZenriVik;
using ZenriVik.Leaderboards;

public class LeaderboardController : MonoBehaviour
{
    [SerializeField]
    private Levels _levels;
    [SerializeField]
    private LeaderboardView _view;

    private BidirectionalListEnumerator<LTVenue> m_venuesEnumerator;
    private BidirectionalListEnumerator<ZenriVik.IGameMode> m_gameModesEnumerator;

    [ExposedMethod("Reload")]
    public string TestReload = "Reload";

    [ExposedMethod("Show")]
    public string TestShow = "Show";

    [ExposedMethod("Clear")]
    public string TestClear = "Clear";

    /// <summary>
    /// Both models and both iterators live for the whole life of the component. Their state carries
    /// over between boards until Clear or a new LeaderboardId resets it.
    /// </summary>
    GlobalLeaderboardModel m_globalModel = new GlobalLeaderboardModel();
    FriendLeaderboardModel m_friendsModel = new FriendLeaderboardModel();

    private static LeaderboardEntryComparer s_comparer = new LeaderboardEntryComparer();

    /// <summary>
    /// Each iterator starts at rank 1 with a capacity of 10, so its first range is 1..11 (Max is
    /// Min plus capacity).
    /// </summary>
    PageIterator m_globalModelIterator = new PageIterator(c_entriesPerPage, 1);
    PageIterator m_friendModelIterator = new PageIterator(c_entriesPerPage, 1);
    const int c_entriesPerPage = 10;

    public void ShowGlobal()
    {
        this._view.ClearFriendTable();
        this._view.SelectTable = LeaderboardView.Tables.Global;
    }

    public void ShowFriends()
    {
        this._view.ClearFriendTable();
        this._view.SelectTable = LeaderboardView.Tables.Friends;   
    }

    /// <summary>
    /// This only moves the page windows so they centre on the user's rank; the next table refresh
    /// uses them. For example, rank 37 with a capacity of 10 gives the range 32..42. A model with
    /// no pivot entry keeps its current window.
    /// </summary>
    public void FocusOnUser()
    {
        this._view.SortMode = LeaderboardView.SortModes.User;
        if (m_friendsModel.PivotEntry != null)
            m_friendModelIterator.Mid = m_friendsModel.PivotEntry.Rank;
        if (m_globalModel.PivotEntry != null)
            m_globalModelIterator.Mid = m_globalModel.PivotEntry.Rank;
    }

    /// <summary>
    /// Both windows go back to the first page (1..11). Nothing is reloaded here.
    /// </summary>
    public void FocusOnTop()
    {
        this._view.SortMode = LeaderboardView.SortModes.Top;
        m_friendModelIterator.Min = 1;
        m_globalModelIterator.Min = 1;
    }

    private void Clear()
    {
        m_globalModel.Clear();
        m_friendsModel.Clear();
        this._view.ClearMainTable();
        this._view.ClearFriendTable();
    }

    /// <summary>
    /// Clearing first means the FetchEntries calls below find empty datasets. Each model therefore
    /// requests fresh data instead of returning stale entries.
    /// </summary>
    public void Reload()
    {
        Clear();
        UpdateFriendsTable();
        UpdateGlobalTable();
    }

    public void PreviousGameMode()
    {
        // The cursor steps backwards and skips game modes the player hasn't unlocked. The loop
        // ends at the first unlocked mode, or when it comes back to the mode it started from. If
        // nothing else is unlocked, the selection stays on that starting mode.
        IGameMode startingMode = m_gameModesEnumerator.TypedCurrent;
        m_gameModesEnumerator.MovePrev();
        while (m_gameModesEnumerator.TypedCurrent != startingMode)
        {
            LTGameMode mode = m_gameModesEnumerator.TypedCurrent.GameMode;
            if (!LTProgress.HasUnlockedMode(mode))
            {
                m_gameModesEnumerator.MovePrev();
                continue;
            }

            break;
        }

        RefreshLevel();
    }

    public void NextGameMode()
    {
        IGameMode startingMode = m_gameModesEnumerator.TypedCurrent;
        m_gameModesEnumerator.MoveNext();
        while (m_gameModesEnumerator.TypedCurrent != startingMode)
        {
            LTGameMode mode = m_gameModesEnumerator.TypedCurrent.GameMode;
            if (!LTProgress.HasUnlockedMode(mode))
            {
                m_gameModesEnumerator.MoveNext();
                continue;
            }

            break;
        }

        RefreshLevel();
    }

    /// <summary>
    /// Venues are not checked against unlocks; any venue can be selected.
    /// </summary>
    public void NextLeaderBoard()
    {
        m_venuesEnumerator.MoveNext();
        RefreshLevel();
    }

    public void PreviousLeaderboard()
    {
        m_venuesEnumerator.MovePrev();
        RefreshLevel();
    }

    private void RefreshLevel()
    {
        SetLevel(m_gameModesEnumerator.TypedCurrent.GameMode, m_venuesEnumerator.TypedCurrent);
    }

    string _mLeaderboardId;
    public string LeaderboardId
    {
        get
        {
            return _mLeaderboardId;
        }
        // The setter acts only when the id changes. Assigning each model's BoardName starts a
        // fetch for the new board, so both datasets are cleared first.
        private set
        {
            if (_mLeaderboardId != value)
            {
                _mLeaderboardId = value;
                m_friendsModel.Clear();
                m_globalModel.Clear();
                m_friendsModel.BoardName = value;
                m_globalModel.BoardName = value;
            }
        }
    }

    /// <summary>
    /// The view labels receive localization keys built from the enum names. Setting LeaderboardId
    /// triggers the model fetches, and Reload then repopulates both tables from the first
    /// responses.
    /// </summary>
    void SetLevel(LTGameMode mode, LTVenue venue)
    {
        this._view.BoardName = "levelName" + venue;
        this._view.GameModeName = "modeName" + mode;

        Clear();

        LeaderboardId = GetLeaderboardId(mode, venue);
        Reload();
    }

    /// <summary>
    /// Free-roam boards are keyed by venue only. Other modes put the lower-cased mode name first.
    /// For example, a mode named Race at a venue named Dock would give "race_dock_best_times".
    /// </summary>
    static string GetLeaderboardId(LTGameMode mode, LTVenue venue)
    {
        if (mode == LTGameMode.FreeRoam)
        {
            return ((LTVenue)venue).ToString().ToLower() + "_best_times";
        }

        return ((LTGameMode)mode).ToString().ToLower() + "_" +
            ((LTVenue)venue).ToString().ToLower() + "_best_times";
    }

    public void Show()
    {
        // The venue cursor covers every LTVenue value. The mode cursor leaves out FreeRoam. Each
        // gets one MoveNext so that TypedCurrent points at a first element before RefreshLevel
        // reads it.
        LTVenue[] venues = (LTVenue[])System.Enum.GetValues(typeof(LTVenue));
        m_venuesEnumerator = new BidirectionalListEnumerator<LTVenue>(venues.ToList(), true);
        m_venuesEnumerator.MoveNext();

        GameModes gameModes = LTGame.Instance.GameModes;

        m_gameModesEnumerator = new BidirectionalListEnumerator<IGameMode>((from mode in gameModes
                                                                            where mode.GameMode != LTGameMode.FreeRoam
                                                                            select mode).ToList(), true);
        m_gameModesEnumerator.MoveNext();

        RefreshLevel(); 
        
        _view.SortMode = LeaderboardView.SortModes.User;
        ShowFriends();
    }

    /// <summary>
    /// Every frame, the selected table's loading flag is copied into the view. While that model is
    /// loading, the view's Loading mode keeps clearing both tables and shows the loading canvas.
    /// </summary>
    void Update()
    {
        bool loading = false;
        switch (this._view.SelectTable)
        {
            case LeaderboardView.Tables.Global:
                loading = m_globalModel.IsLoading;
                break;
            case LeaderboardView.Tables.Friends:
                loading = m_friendsModel.IsLoading;
                break;
        }
        this._view.Mode = loading ? LeaderboardView.Modes.Loading : LeaderboardView.Modes.Loaded;
    }

    private void UpdateFriendsTable()
    {
        // Forcing Loaded here hides the loading canvas before the fetch. If a request follows, the
        // next frame of Update switches it back.
        this._view.Mode = LeaderboardView.Modes.Loaded;
        Range<int> interval = m_friendModelIterator.Current;
        m_friendsModel.FetchEntries(interval.Min,
                                        interval.Max,
                                        fetchedEntries =>
                                        {
                                            List<LeaderboardRecordData> entries
                                                = new List<LeaderboardRecordData>();
                                            // Entries are sorted with the shared comparer and then
                                            // formatted. The rank is zero-padded to five digits
                                            // (42 becomes "00042"), the score is divided by 1000
                                            // before being turned into a time string, and the
                                            // user's own row is flagged for highlighting.
                                            fetchedEntries.Sort(s_comparer);
                                            foreach (var entry in fetchedEntries)
                                            {
                                                var data = new LeaderboardRecordData();
                                                data.Name = entry.PlayerName;
                                                data.Rank = entry.Rank.ToString("D5");
                                                data.Score = NumberX.ToTimeString(entry.Score / 1000f);
                                                data.Highlight = entry.IsUser;
                                                entries.Add(data);
                                            }

                                            this._view.PopulateFriendTable(entries);
                                        });
    }

    private void UpdateGlobalTable()
    {
        this._view.Mode = LeaderboardView.Modes.Loaded;

        Range<int> interval = m_globalModelIterator.Current;
        m_globalModel.FetchEntries(interval.Min,
                                        interval.Max,
                                        fetchedEntries =>
                                        {
                                            fetchedEntries.Sort(s_comparer);
                                            List<LeaderboardRecordData> entries
                                                = new List<LeaderboardRecordData>();
                                            foreach (var entry in fetchedEntries)
                                            {
                                                var data = new LeaderboardRecordData();
                                                data.Name = entry.PlayerName;
                                                data.Rank = entry.Rank.ToString("D5");
                                                data.Score = NumberX.ToTimeString(entry.Score / 1000f);
                                                data.Highlight = entry.IsUser;
                                                entries.Add(data);
                                            }

                                            this._view.PopulateMainTable(entries);
                                        });
    }

	/// <summary>
	/// Subscribing here means every completed model load rebuilds its table from the current
	/// iterator page. That includes loads started by BoardName changes.
	/// </summary>
	void Start()
    {
        m_globalModel.Updated += this.UpdateGlobalTable;
        m_friendsModel.Updated += this.UpdateFriendsTable;
	}
}
