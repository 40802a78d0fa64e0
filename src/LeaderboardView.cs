/*
 * Presents the leaderboard screen state: board and mode labels, two table views, sort toggles and
 * a loading overlay. The controller drives it entirely through properties and clear/populate
 * calls.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LeaderboardView : MonoBehaviour
{
    public enum SortModes
    {
        Top, User
    }

    public enum Tables
    {
        Global,
        Friends
    }

    public enum Modes
    {
        Undefined,
        Loading,
        Loaded,
        Error
    }

    [SerializeField]
    private UITextLocalizer _boardNameLabel;
    [SerializeField]
    private UITextLocalizer _gameModeNameLabel;
    [SerializeField]
    private GameObject _loadingCanvas;

    [SerializeField]
    private LeaderboardTableView _allTabView;
    [SerializeField]
    private LeaderboardTableView _friendTabView;

    [SerializeField]
    private Toggle _SortTopToggle;
    [SerializeField]
    private Toggle _sortUserToggle;

    private SortModes m_sortMode;
    private Tables m_selectedTable;
    private Modes m_mode;

    public LeaderboardTableView MainTable
    {
        get
        {
            return _allTabView;
        }
    }

    public LeaderboardTableView FriendTable
    {
        get
        {
            return _friendTabView;
        }
    }

    /// <summary>
    /// The toggle for the mode that is already active becomes non-interactable, so only the other
    /// sort mode can be chosen.
    /// </summary>
    public SortModes SortMode
    {
        get
        {
            return m_sortMode;
        }
        set
        {
            m_sortMode = value;
            _sortUserToggle.interactable = value != SortModes.User;
            _SortTopToggle.interactable = value != SortModes.Top;
        }
    }

    /// <summary>
    /// The loading canvas is shown for every mode except Loaded, including Undefined and Error.
    /// Entering Loading also clears both tables, so stale rows never show under the overlay.
    /// </summary>
    public Modes Mode
    {
        get
        {
            return m_mode;
        }
        set
        {
            m_mode = value;
            _loadingCanvas.SetActive(value != Modes.Loaded);

            if (value == Modes.Loading)
            {
                ClearMainTable();
                ClearFriendTable();
            }
        }
    }

    public Tables SelectTable
    {
        get
        {
            return m_selectedTable;
        }
        // Selecting a table moves its transform to the end of its sibling list, so it draws on top
        // of the other table. Nothing else is hidden.
        set
        {
            m_selectedTable = value;
            if (m_selectedTable == Tables.Global)
            {
                this._allTabView.RectTransform.SetAsLastSibling();
            }
            else if (m_selectedTable == Tables.Friends)
            {
                this._friendTabView.RectTransform.SetAsLastSibling();
            }
        }
    }

    /// <summary>
    /// These properties are write-only. The value is a localization key, not display text.
    /// </summary>
    public string BoardName
    {
        set
        {
            _boardNameLabel.SetStringKey(value);
        }
    }

    public string GameModeName
    {
        set
        {
            _gameModeNameLabel.SetStringKey(value);
        }
    }

    public void ClearMainTable()
    {
        this._allTabView.ClearTable();
    }

    public void ClearFriendTable()
    {
        this._friendTabView.ClearTable();
    }

    public void PopulateMainTable(List<LeaderboardRecordData> records)
    {
        this._allTabView.PopulateLeaderboardTable(records);
    }

    public void PopulateFriendTable(List<LeaderboardRecordData> records)
    {
        this._friendTabView.PopulateLeaderboardTable(records);
    }
}
