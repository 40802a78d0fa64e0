/// File: LTGame.cs
/// Description: Initializes the game.  Attached to an object to persist during a scene.

using System;
using UnityEngine;
using System.IO;
using Engine.Messaging;

namespace ZenriVik
{
  /// <summary>
  /// Scene-persistent root object that other scripts reach through Instance for scene references,
  /// the current level and session, static signal routing and game events.
  /// </summary>
  public class LTGame : MonoBehaviour
  {
    public Action<Level> LevelChanged;
    
    /// <summary>
    /// Includes FreeRoam, which the achievement mappings in LTEnumUtils throw for.
    /// </summary>
    public static LTGameMode[] AllGameModes = { LTGameMode.Story, LTGameMode.CheeseHunt, LTGameMode.FreeRoam,  LTGameMode.Demolish, LTGameMode.Circuit, LTGameMode.ZeroGravity };
    public static readonly string ProjectName = "I Am Bread";
    
    public GameLogic GameLogic;
    public BuildVersion Version;
    public SceneManager SceneManager;
    public Camera MainCamera;
    public Camera HUDCamera;
    public DepthOfFieldTarget DoFTarget;
    public Engine.CameraDirector MasterCamera;
    public CoreInit Core;
    public Levels Levels;
    public Players Players;
    public Player Player;
    public HUDView HUDView;
    public GameCursor Cursor;
    public GamepadVibration GamepadVibration;
    public GameModes GameModes;
    public LevelIntroUI IntroUI;
    public SettingsMenuController MainSettingsMenu;
    public PauseMenuInteraction InGamePauseMenu;
    public SnapshotController SnapshotController;
    public GoalsSubmenu GoalsPanel;
    public StoryEndLevelController StoryEndLevelController;
    public CheeseEndLevelController CheeseEndLevelController;
    public LevelIntroSequence IntroSequence;
    public LoadingScreenUI SplashScreenUI;
    public HurtOverlay HurtOverlay;
    public BreadSpawner BreadSpawner;
    public TimeScaleController Timescale;
    /// <summary>
    /// Static, so the event system is shared across every LTGame instance and survives scene
    /// changes.
    /// </summary>
    public static Engine.Core.EventSystem<GameEvents> Events = new Engine.Core.EventSystem<GameEvents>();
    public FadeAlphaAfterDelay May4thControlsPopup;

    public PlaySession Session = new PlaySession();

    /// <summary>
    /// Static signal hub behind Broadcast and the listen/unlisten wrappers below.
    /// </summary>
    private static readonly SignalHandling Signals = new SignalHandling();
    
    public static LTGame Instance
    {
      // Not cached: every read goes through Singleton, unlike GameManager.Instance.
      get { return Singleton.Get<LTGame>(); }
    }
    
    public OrbitCamera GameOrbitCamera
    {
      get { return null; }
    }
    
    public static MainMenuNavigation MainMenuLogic
    {
      get
      {
        // Searches the scene by object name on every read and returns null when no such object
        // exists.
        GameObject _object = GameObject.Find("MainMenuLogic");
        if (_object != null)
        {
          return _object.GetComponent<MainMenuNavigation>();
        }
        return null;
      }
    }

    public static string LocalStorageRoot {
      get {
        // Steam ID 0 is used when Steamworks is not initialised, giving a folder such as
        // persistentDataPath/I Am Bread/0.
        ulong steamID = SteamworksDotNet.Initialized ? Steamworks.SteamUser.GetSteamID ().m_SteamID : 0;
        string gamePath = Path.Combine (Application.persistentDataPath, ProjectName);
        return Path.Combine (gamePath, steamID.ToString ());
      }
    }

    public LTScore Score
    {
      get { return (Session == null || Session.Level == null) ? null : Session.Level.Score; }
    }

    public bool InSpaceBattle 
    {
      // The space battle is recognised only by the current level's scene name.
      get { return CurrentLevel != null && CurrentLevel.SceneName == "iab_may4th"; }
    }

    /// <summary>
    /// The handle returned through deletionHandle is what StopListeningForSignals needs to remove
    /// this listener.
    /// </summary>
    public static void ListenForSignals(System.Action<ISignal> listener, out object deletionHandle) {
      Signals.ListenForSignals(listener, out deletionHandle);
    }

    public static void ListenForSignals(System.Predicate<ISignal> conditions, System.Action<ISignal> listener, out object deletionHandle) {
      Signals.ListenForSignals(conditions, listener, out deletionHandle);
    }
    
    public static void StopListeningForSignals(object deletionHandle) {
      Signals.StopListeningForSignals(deletionHandle);
    }

    public static void UnListenForSignal <T> (System.Action<T> listener) where T : ISignal {
      Signals.UnListenForSignal(listener);
    }

    public static void ListenForSignal <T> (System.Action<T> listener) where T : ISignal {
      Signals.ListenForSignal(listener);
    }

    public BreadControl Bread {
      get { 
        return (CurrentLevel != null) ? CurrentLevel.Bread : null; 
      }
    }
    
    public bool HasMinimumCoverageToEndLevel {
      // Bread is null without a current level, so this needs a level to be set.
      get { return Bread.health.HasMinimumCoverageToFinishLevel; }
    }
    
    public Level CurrentLevel {
      get { return m_currentLevel; }
      set {
        m_currentLevel = value;
        // Assigning null clears the level without touching Player.Bread or raising LevelChanged.
        if (m_currentLevel != null) {
          // Player.Bread is updated before LevelChanged, so listeners already see the new bread.
          this.Player.Bread = m_currentLevel.Bread;
          if (LevelChanged != null) {
            LevelChanged(m_currentLevel);
          }
        }
      }
    }
    
    private Level m_currentLevel;
    
    public LTGameMode CurrentMode {
      // Falls back to Undefined when no mode has been loaded.
      get { return (Instance == null || !Instance.SceneManager.LoadedLTGameMode.HasValue) ? LTGameMode.Undefined : Instance.SceneManager.LoadedLTGameMode.Value; }
    }

    public static void Broadcast<T> (T signal) where T : ISignal {
      Signals.Broadcast<T>(signal);
    }

    public void Awake() 
    {
      // Registers the singleton first, then adds the in-game, main-menu and level-select contexts
      // to Game.Context.
      Singleton.Set<LTGame>(this) ;
      Game.Context.Add<ZenriVik.Contexts.InGameContext>(new ZenriVik.Contexts.InGameContext());
      Game.Context.Add<ZenriVik.Contexts.MainMenuContext>(new ZenriVik.Contexts.MainMenuContext());
      Game.Context.Add<ZenriVik.Contexts.LevelSelectScreenContext>(new ZenriVik.Contexts.LevelSelectScreenContext());
    }

    public void Start() {
      // Progress loads at startup only when LoadOnStart is set; otherwise the connection callbacks
      // below load it.
      if(LTProgress.LoadOnStart)
        LTProgress.Load();
    }
    
    void OnConnectedToSteam() {
      LTProgress.Load();
    }
    void OnConnectedToGooglePlay(string user_id) {
      LTProgress.Load();
    }

    private void Update() {
      // Drives Game.Update once per frame from this object.
      Game.Update();
    }
  }
}
