/*
 * Runs the main menu state. On entry it enables the main camera and its audio listener, turns off
 * any fish-eye effect, hides gameplay HUD, starts looping menu music and fills the calendar for
 * the selected mode. Signals from the menu UI open, close or toggle the settings overlay, or start
 * a level through the level transition service. When that load completes, the state machine moves
 * to the intro state of the chosen mode. Exiting zeroes sound-effect volume and closes settings.
 */
using System;
using ZenriVik;
using UnityEngine;
using Engine.Systems.FSM;

using ZenriVik.UI;

using ZenriVik.MainMenu;
using ZenriVik.MainMenu.Signals;
using ZenriVik.Services;
using ZenriVik.Data;
using Assets.Scripts.Core;

/// <summary>
/// Main menu logic.
/// </summary>
public class MainMenuState : GameState
{
    /// <summary>
    /// These are static, so selections last across entries of the state; SelectedMode is pushed
    /// into the calendar on every entry.
    /// </summary>
    public static LTVenue       SelectedVenue;
	public static LTGameMode    SelectedMode = LTGameMode.Story;
	public static BreadTypes    SelectedBread = BreadTypes.Wholemeal;

	public MenuOverlaySubmenu SettingsOverlayMenu;
	
    /// <summary>
    /// This is handed to TryComponent on entry; the check skips controllers that have no fish-eye
    /// effect assigned.
    /// </summary>
    private static Action< CameraEffectController > disableFishEye = (fx) =>
    {
        if ( fx.FishEyeEffect ) { fx.FishEyeEffect.enabled = false; }
    };
    
	UserInputInterface _input;

    protected override void OnInit ( ) {
        base.OnInit ( );

		// _input is filled here because OnExecute reads it every frame.
		gameObject.EnsureComponent(ref _input);

        AddSignalHandler < StartLevelSignal > ( OnStartLevelRequested );

        AddSignalHandler < ShowSettingsMenu > ( OnShowSettingsRequested );
        AddSignalHandler < HideSettingsMenu > ( OnHideSettingsRequested );
        AddSignalHandler < ToggleSettingsMenu >( OnToggleSettingsRequested );
		AddSignalHandler < StartTutorialSignal >( OnRequestStartTutorial );
		AddSignalHandler < StartMay4thSignal >( OnRequestStartMay4th );
		AddSignalHandler < StartTF2Signal >( OnRequestStartTF2 );
		AddSignalHandler < ExitGame >( OnExitGameRequested );
    }


	void OnRequestStartTutorial(IStateSignal stateSignal)
	{
		StartLevel (LTVenue.Tutorial, LTGameMode.Tutorial);
	}
	
	void OnRequestStartMay4th(IStateSignal stateSignal)
	{
	}

	void OnRequestStartTF2(IStateSignal stateSignal)
	{
		// The TF2 venue starts in point-to-point mode, so its intro state comes from that mode's
		// entry in GameModes.
		StartLevel (LTVenue.Tf2, LTGameMode.PointToPoint);
	}

	void OnExitGameRequested (IStateSignal obj)
	{
		LTGame.Instance.MainSettingsMenu.Show(OverlayMenuOptions.Quit);
	}

    void OnHideSettingsRequested ( IStateSignal obj ) {
        LTGame.Instance.MainSettingsMenu.Hide ( );
    }

    void OnShowSettingsRequested ( IStateSignal obj ) {
        var showSettingsMenuSignal = obj as ShowSettingsMenu;
        if ( showSettingsMenuSignal != null ) {
            // The signal carries which option to open; any other signal, including the null sent
            // by the toggle path, opens on Resume.
            LTGame.Instance.MainSettingsMenu.Show ( showSettingsMenuSignal.Option );
        } else {
            LTGame.Instance.MainSettingsMenu.Show ( OverlayMenuOptions.Resume );
        }

    }

    void OnToggleSettingsRequested ( IStateSignal obj ) {
        OnToggleOptionsMenu ( );
    }

	protected override void OnExecute()
	{
		base.OnExecute();
		// The back gesture or the controller's Menu button only closes the settings overlay when
		// it is open; it never opens it.
		if(_input.Context<MainPauseMenuInputContext>().IsPerforming(MainMenuInputContext.Gestures.Back) || InControl.InputManager.ActiveDevice.MenuWasPressed)
		{
			if(Game.MainSettingsMenu.IsOpen)
			{
				Game.MainSettingsMenu.Hide();
			}
		}
	}

    protected override void OnEnter ( ) {
        
        base.OnEnter  ( );
        Game.MainCamera.enabled = true;
        Game.MainCamera.GetComponent < AudioListener > ( ).enabled = true;
        Game.MainCamera.TryComponent ( disableFishEye );

        LTGame.Instance.HUDView.StatsBar.Hide(false);

        Game.Cursor.Visible = true;
        Game.HUDView.ToastMeter.Hide ( );

        Game.IntroUI.Clear();

		// Both the snapshot service and its polaroid view are checked before the view is hidden.
		if (GameServices.Get<SnapshotService>() != null && GameServices.Get<SnapshotService>().SnapshotPolaroidView != null)
		{
			GameServices.Get<SnapshotService>().SnapshotPolaroidView.gameObject.SetActive(false);
		}

		IAudioService audio = GameServices.Get<IAudioService>();
		IAudioHandle mainMenuMusic = audio.Play2DSound("MusicMainMenu");
		IAudioFileService fileService = GameServices.Get<IAudioFileService>();
		
		// This brings back the sound-effect volume that OnExit set to zero, through LerpSfxVolume
		// with 0.8 and 1.
		audio.LerpSfxVolume(0.8f, 1);
		mainMenuMusic.MixerGroup = fileService.MusicGroup;
		mainMenuMusic.Priority = 0;
		// The music is routed to the music mixer group and loops, so it keeps playing for as long
		// as the menu is open.
		mainMenuMusic.Loop = true;
		
		LTGame.MainMenuLogic.Data.CalendarController.SelectedGameMode = SelectedMode;
		LTGame.MainMenuLogic.Data.CalendarController.PopulateCalendar();
    }

    /// <summary>
    /// Let's remove that annoying music!
    /// </summary>
    protected override void OnExit() {
        base.OnExit ( );
        GameServices.Get<IAudioService>().SFXVolume = 0f;
        OnHideSettingsRequested ( null );
    }
    
    void OnStartLevelRequested ( IStateSignal obj ) {
        // Start requests are ignored unless the menu is on level select, bread select or level
        // inspect.
        if ( LTGame.MainMenuLogic.StateMachine.CurrentState != ZenriVik.UI.MainMenuStates.LevelSelect && LTGame.MainMenuLogic.StateMachine.CurrentState != ZenriVik.UI.MainMenuStates.BreadSelect && LTGame.MainMenuLogic.StateMachine.CurrentState != ZenriVik.UI.MainMenuStates.LevelInspect) { return; }

        var typedSignal = obj as StartLevelSignal;
        if ( null == typedSignal ) {
            // The handler is registered only for StartLevelSignal, so any other type is treated as
            // a hard error.
            throw new NullReferenceException ( "typedSignal" );
        }
		// Free roam starts only from bread select, while every other mode starts from any of the
		// three allowed screens. For example, free roam from level select does nothing, but story
		// from level select starts.
		bool iHateWorkingWithFlowCharts = typedSignal.Mode == LTGameMode.FreeRoam && LTGame.MainMenuLogic.StateMachine.CurrentState == ZenriVik.UI.MainMenuStates.BreadSelect;
		bool levelmode = typedSignal.Mode != LTGameMode.FreeRoam;
		
		if ( iHateWorkingWithFlowCharts || levelmode) {
			StartLevel ( typedSignal.Venue, typedSignal.Mode );
        }
    }
    
    void StartLevel ( LTVenue venue, LTGameMode mode) {
		// Venue and mode are captured in the lambda, so the completion callback knows which mode's
		// intro state to enter.
		GameServices.Get<ILevelTransition>().TransitionTo ( venue, mode, 0.5f, 2f, () => OnSelectedLevelLoaded ( venue, mode ) );
    }

    void OnToggleOptionsMenu ( ) {
        if(!Game.MainSettingsMenu.IsOpen)
        {
            OnShowSettingsRequested ( null );
        }
        else
        {
            OnHideSettingsRequested ( null );
        }
    }

    void OnSelectedLevelLoaded( LTVenue venue, LTGameMode mode) {
        // graduate to Play state.
		
		GotoState ( Game.GameModes[mode].IntroState );
    }
}
