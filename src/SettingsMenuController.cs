using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The settings overlay of the main menu: opens on an option and closes. Its leaderboard option shows the
/// leaderboard screen instead, which closes with it.
/// </summary>
public class SettingsMenuController : MonoBehaviour
{
    [SerializeField]
    private MainMenuOverlayController _overlay;

    [SerializeField]
    private LeaderboardController _leaderboards;

    private bool m_isOpen;

    private GameObject m_selectedBeforeShow;

    public bool IsOpen
    {
        get { return (_overlay != null ? _overlay.IsOpen : m_isOpen) || (_leaderboards != null && _leaderboards.gameObject.activeSelf); }
    }

    public OverlayMenuOptions Selection { get; private set; }

    public void Show(OverlayMenuOptions option)
    {
        if (!IsOpen)
        {
            m_selectedBeforeShow = EventSystem.current.currentSelectedGameObject;
        }
        Selection = option;
        m_isOpen = true;
        if (option == OverlayMenuOptions.Leaderboard && _leaderboards != null)
        {
            _leaderboards.gameObject.SetActive(true);
            _leaderboards.Show();
        }
        else if (_overlay != null)
        {
            _overlay.Selection = option;
            _overlay.Open();
        }
    }

    public void Hide()
    {
        // Closing what was shown gives the menu back the selection it had (the overlay's close clears the selection).
        var wasOpen = IsOpen;
        m_isOpen = false;
        if (_leaderboards != null)
        {
            _leaderboards.gameObject.SetActive(false);
        }
        if (_overlay != null)
        {
            _overlay.Close();
        }
        if (wasOpen)
        {
            EventSystem.current.SetSelectedGameObject(m_selectedBeforeShow);
        }
    }
}
