/*
 * End state for zero gravity levels. Low-pass audio, fog and depth of field stay on while it is
 * active and are turned off when it exits. A space battle level returns to the Community menu
 * instead of the default one.
 */
using Engine.Messaging;
using Engine.Systems.FSM;
using ZenriVik;
using ZenriVik.UI;
using Gameboard;
using ZenriVik.Cameras;
using UnityEngine;

public class ZeroGravityModeEnd : BaseGameEndState
{
	/// <summary>
	/// Captured in OnEnter, so the menu choice depends on the mode at the time this state began.
	/// </summary>
	private bool _inSpaceBattle;

	#region State Logic
	protected override void OnEnter()
	{
		base.OnEnter();

		ZeroGravityModeIntro.SetLowpassCutoutFrequencyToZeroG();
		_inSpaceBattle = Game.InSpaceBattle;
	}

	protected override void OnExit()
	{
		base.OnExit();

		Game.MainCamera.GetComponent<CameraEffectController>().DepthOfFieldOn = false;
		var globalFog = GetCameraEffect("GlobalFog");

		if(globalFog != null)
		{
			globalFog.enabled = false;
		}

        ZeroGravityModeIntro.SetLowpassCutoutFrequencyToNormal();
	}

	protected override void OnMainMenuLevelLoaded()
	{
		if (_inSpaceBattle)
		{
			// The flag is cleared so that a later main menu load takes the default route.
			_inSpaceBattle = false;
			LTGame.MainMenuLogic.StateMachine.Goto( MainMenuStates.Community, false );
			GotoState( GameLogic.States.MainMenu );
		}
		else
		{
			base.OnMainMenuLevelLoaded();
		}
	}
	#endregion
}
