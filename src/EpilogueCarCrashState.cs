/*
 * Plays the epilogue car-crash scene as a game state. On entry it asks the scene manager to load
 * the epilogue and marks the player as no longer in game; once loaded, the main camera and its
 * audio listener are switched off and the splash screen fades out. Exiting turns the camera and
 * listener back on and saves progress. A return-to-menu signal abandons the level, transitions to
 * the menu, then sets the main menu to level select and the game state machine to the main menu.
 */
using Engine.Systems.FSM;
using ZenriVik;
using ZenriVik.Services;
using UnityEngine;

public class EpilogueCarCrashState : GameState {

	protected override void OnInit() 
	{
		base.OnInit();
		AddSignalHandler<ReturnToMenuSignal>(OnReturnToMenuRequested);
	}

	private void OnReturnToMenuRequested(IStateSignal obj)
	{
		Game.Cursor.Locked = false;
		GameManager.Instance.AbandonLevel();
		GameServices.Get<ILevelTransition>().TransitionToMenu(1f, 1f, OnMainMenuLevelLoaded);
	}

	private void OnMainMenuLevelLoaded()
	{
		LTGame.MainMenuLogic.StateMachine.Goto(ZenriVik.UI.MainMenuStates.LevelSelect, false);
		StateMachine.Goto(GameLogic.States.MainMenu, false);
	}

	#region GameState implementation

	protected override void OnEnter ()
	{
		base.OnEnter ();

		LTGame.Instance.SceneManager.LoadEpilogueCarCrash(OnSceneLoaded);
		GameManager.Instance.inGame = false;
	}

	/// <summary>
	/// The splash fade-out over one second stands in for the missing prologue marker intro, as the
	/// comment below says.
	/// </summary>
	static private void OnSceneLoaded()
	{
		var masterCamGameObject = LTGame.Instance.MainCamera.gameObject;
		masterCamGameObject.SetActive (false);
		masterCamGameObject.GetComponent<AudioListener> ().enabled = false;

		// Since the prologue black marker intro is missing from this, we need to fake it 
		LTGame.Instance.SplashScreenUI.FadeOut (1f);
	}
	
	protected override void OnExit ()
	{
		var masterCamGameObject = LTGame.Instance.MainCamera.gameObject;
		masterCamGameObject.SetActive (true);
		masterCamGameObject.GetComponent<AudioListener> ().enabled = true;
		LTProgress.Save();
	}
	
	#endregion

}
