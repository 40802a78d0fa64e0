/// File: GameManager.cs
/// Description: To be attached in any major game scene
/// or any time you need it
using UnityEngine;
using System.Collections;
using ZenriVik;

/// <summary>
/// Scene-level MonoBehaviour that holds the play-state flags, owns pausing and the level timer, and
/// starts, abandons and restarts levels through LTGame and the game services.
/// </summary>
public class GameManager : MonoBehaviour {
  private static GameManager _instance;
  public static GameManager Instance {
    get {
      // The first read asks Singleton for the instance that Awake registered and keeps it; a null
      // result is stored as null, so later reads ask again.
      return _instance ?? (_instance = Singleton.Get<GameManager>());
    }
  }
  
  /// <summary>
  /// Raised near the end of StartLevel, after the level and session are set up but before the
  /// LevelStarted event is raised.
  /// </summary>
  public event System.Action GameStarted;
  /// <summary>
  /// Raised by CloseApplication before Application.Quit, so its listeners run while the application
  /// is still up.
  /// </summary>
  public event System.Action OnQuit;
  public event System.Action OnUnityQuit;

  MobileManager mobileManager;
  
  private bool m_permitCameraInput = true;
  public bool PermitCameraInput {
    get { return m_permitCameraInput; }
    set { m_permitCameraInput = value; }
  }
  
  //Display/hide level-loaded control overlay
  private bool m_showControlOverlays;
  public bool ShowControlOverlays {
    get { return m_showControlOverlays; }
    set { m_showControlOverlays = value; }
  }

  private bool _controlOverlaysHiddenByOption;
  public bool ControlOverlaysHiddenByOption {
    get { 
      return _controlOverlaysHiddenByOption; 
    }
    set {
      _controlOverlaysHiddenByOption = value;
    }
  }

  private bool _mouseDragIndicatorHiddenByOption;
  public bool MouseDragIndicatorHiddenByOption {
    get {
      return _mouseDragIndicatorHiddenByOption;
    }
    set {
      _mouseDragIndicatorHiddenByOption = value;
    }
  }
  
  /// <summary>
  /// Gates the timer in Update, Playable and which menu SettingsMenuOpen checks; StartLevel sets it
  /// and AbandonLevel clears it.
  /// </summary>
  public bool m_inGame = false;
  public bool inGame {
    get { return m_inGame; }
    set { m_inGame = value; }
  }
  
  /// <summary>
  /// Seconds of play since the last StartLevel. Time.deltaTime is scaled, so the timer stops while
  /// timeScale is 0 during a pause.
  /// </summary>
  public float gameTimer = 0;
  
  public ZenriVik.BreadTypes _selectedFreeRoamBreadType;
  
  public BreadHealth breadHealth
  { 
    // LTGame.Bread is null when there is no current level, so this needs a level to be loaded.
    get { return ZenriVik.LTGame.Instance.Bread.health; }
  }
  
  public bool introComplete { get; set; }
  
  public float breadWeight;
  
  public bool SettingsMenuOpen
  {
    get 
    { 
      // In a level the in-game pause menu counts as the settings menu; outside one, the main
      // settings menu does.
      return (inGame 
          ? ZenriVik.LTGame.Instance.InGamePauseMenu.IsOpen 
          : ZenriVik.LTGame.Instance.MainSettingsMenu.IsOpen); 
    }
  }

  public bool Playable
  {
    get
    {
      return inGame && !Paused;
    }
  }

  public LTGameMode Mode
  {
    get
    {
      // Reading Value on an empty Nullable throws; LTGame.CurrentMode returns Undefined instead
      // when no mode is loaded.
      return ZenriVik.LTGame.Instance.SceneManager.LoadedLTGameMode.Value;
    }
  }
  
  bool m_isPaused = false;
  public bool Paused
  {
    get
    {
      return m_isPaused;
    }
  }
  
  /// <summary>
  /// Time only freezes when a level is playable, but the space-battle popup and sound toggle run
  /// either way; UnpauseGame makes the same sound call, so the two are expected to alternate.
  /// </summary>
  public void PauseGame()
  {
    if(Playable)
    {
      Time.timeScale = 0;
      m_isPaused = true;
    }
    
    if ( LTGame.Instance.InSpaceBattle ) 
    {
      LTGame.Instance.May4thControlsPopup.Show();
      AudioHandleManager.TogglePauseAllSounds();
    }
  }

  /// <summary>
  /// Time resumes at once, but Paused stays true until UnpauseRoutine runs one frame later.
  /// </summary>
  public void UnpauseGame(System.Action onUnpaused = null)
  {
    Time.timeScale = 1;
    StartCoroutine(UnpauseRoutine(onUnpaused));
    if ( LTGame.Instance.InSpaceBattle )
    {
      AudioHandleManager.TogglePauseAllSounds();
    }
  }
  
  IEnumerator UnpauseRoutine(System.Action onUnpaused)
  {
    // Must wait a frame before marking as unpaused, since an extra OnButtonSubmit
    // would otherwise sneak in if the singleplayer / multiplayer buttons
    // are hidden.
    yield return null;
    m_isPaused = false;
    if ( LTGame.Instance.InSpaceBattle )
    {
      LTGame.Instance.May4thControlsPopup.Hide();
    }
    // Runs after Paused is cleared, so the callback sees Playable as true if a level is still in
    // progress.
    if(onUnpaused != null) onUnpaused();
  }
  
  void Update()
  {
    if(inGame)
      gameTimer += Time.deltaTime;
  }

  /// <summary>
  /// Leaves pause state and Time.timeScale as they are; it only stops the timer and hides overlays.
  /// </summary>
  public void AbandonLevel()
  {
    ShowControlOverlays = false;
    inGame = false;
  }
  
  public void RestartLevel(System.Action onRestarted)
  {
    // Clearing inGame first stops the timer and disables input contexts gated on inGame while the
    // reload runs.
    AbandonLevel();
    GameServices.Get<ZenriVik.Services.ILevelTransition>().Reload(0.5f, 0.5f, () => {
      if(onRestarted != null) onRestarted();
    });
  }
  
  public void StartLevel(LTVenue venue, LTGameMode mode)
  {
    // The timer is reset before inGame is set, so Update never adds time to the previous level's
    // total.
    gameTimer = 0;
    inGame = true;
    
    // If available, restart smashing service (to allow multiple smashable levels)
    GameServices.Try<SmashingService>((service) => service.RestartService());

    LTGame.Instance.CurrentLevel.StartLevel();
    LTGame.Instance.Session.NewLevel(venue, mode);
    
    ShowControlOverlays = true;
    
    if (GameStarted != null) {
      GameStarted();
    }

    ZenriVik.LTGame.Events.Raise(ZenriVik.GameEvents.LevelStarted, null);
  }
  
  void OnApplicationQuit() {
    if (OnUnityQuit != null) {
      OnUnityQuit();
    }
  }
  
  /// <summary>
  /// Listeners on OnQuit run first. Unity then calls OnApplicationQuit during the quit, which
  /// raises OnUnityQuit.
  /// </summary>
  public void CloseApplication() {
    if (OnQuit != null) {
      OnQuit();
    }
    
    Application.Quit();
  }
  
  void Awake()
  {
    // Registers this component so Instance can find it, which means other scripts should read
    // Instance only after this Awake.
    Singleton.Set<GameManager>(this);
    mobileManager = new MobileManager();
  }
}
