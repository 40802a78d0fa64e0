/*
 * Tutorial end state: reload goes back to tutorial play, next level goes to the level intro, and
 * main menu opens level select.
 */
using Engine.Messaging;
using Engine.Systems.FSM;
using ZenriVik;
using ZenriVik.UI;
using UnityEngine;

public class TutorialEndState : GameEndState
{
	#region Transition Methods
	protected override void OnLevelReloaded()
	{
		base.OnLevelReloaded();

		GotoState(GameLogic.States.TutorialPlay);
	}

	protected override void OnNextLevelLoaded()
	{
		base.OnNextLevelLoaded();
		GotoState( GameLogic.States.LevelIntro );
	}

	/// <summary>
	/// The main menu state machine is set to LevelSelect before the game state changes to MainMenu.
	/// </summary>
	protected override void OnMainMenuLevelLoaded()
	{
		LTGame.MainMenuLogic.StateMachine.Goto( MainMenuStates.LevelSelect, false );
		GotoState( GameLogic.States.MainMenu );
	}
	#endregion
}
