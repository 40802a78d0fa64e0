/*
 * Sends a reloaded level back to point-to-point play and a loaded next level to the point-to-point
 * intro, after the base handling.
 */
using UnityEngine;
using Engine.Services;
using Engine.Systems.FSM;


using Assets.Scripts.Core;

using ZenriVik;
using ZenriVik.Services;

using ZenriVik.Business;

public class PointToPointEndState : GameEndState {
	protected override void OnLevelReloaded() {
		base.OnLevelReloaded();
		GotoState ( GameLogic.States.PointToPointPlay );
	}

	protected override void OnNextLevelLoaded() {
		base.OnNextLevelLoaded();
		GotoState ( GameLogic.States.PointToPointIntro );
	}
}
