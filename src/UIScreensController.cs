/*
 * Holds references to the game's menu and in-game screen objects and hides all of them in Awake,
 * so a scene starts with every screen inactive. It also exposes the EventSystem assigned in the
 * Inspector and a previous-screen value for other components to read.
 */
#region Namespaces

using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using ZenriVik.Audio;
using ZenriVik.Server;
using ZenriVik.Server.Analytics;

#endregion

public class UIScreensController : MonoBehaviour
{
    #region Fields & Properties
    [SerializeField]
    private GameObject _mainMenu;

    [SerializeField]
    private GameObject _leaderboards;

    [SerializeField]
    private GameObject _settings;

    [SerializeField]
    private GameObject _levelSelect;

    [SerializeField]
    private GameObject _pauseMenu;

    [SerializeField]
    private GameObject _sharingMenu;

    [SerializeField]
    private GameObject _uploadingProgresScreen;

    [SerializeField]
    private GameObject _gameOverScreen;

    [SerializeField]
    private GameObject _winScreen;

    [SerializeField]
    private GameObject _inGameUI;

    public MainMenuOverlayController MainMenuUIController;

    private GameObject _currentMenuScreen;

    private UIScreen _previousScreen;

    [SerializeField]
    private EventSystem _eventSystem;

    public UIScreen PreviousScreen
    {
        get { return _previousScreen; }
    }

    public EventSystem EventSystem
    {
        get { return _eventSystem; }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Deactivates each of the ten screen objects; every reference must be assigned in the
    /// Inspector, since each is used directly.
    /// </summary>
    private void DisableUIScreensOnStart()
    {
        _mainMenu.SetActive(false);
        _leaderboards.SetActive(false);
        _settings.SetActive(false);
        _levelSelect.SetActive(false);
        _pauseMenu.SetActive(false);
        _sharingMenu.SetActive(false);
        _uploadingProgresScreen.SetActive(false);
        _inGameUI.SetActive(false);
        _gameOverScreen.SetActive(false);
        _winScreen.SetActive(false);
    }

    private void OpenScreen(GameObject screen)
    {
    }

    public void SwitchToScreen(UIScreen screen)
    {
    }

    private void OnEnable()
    {
    }

    public void ShowWinScreen()
    {
    }

    public void ShowLoseScreen()
    {
    }

    /// <summary>
    /// Runs in Awake so the screens are hidden before any Start call or the first rendered frame.
    /// </summary>
    private void Awake()
    {
        DisableUIScreensOnStart();
    }
    #endregion
}
