/*
 * Hunt mode game-over state: after a restart it returns to hunt play, and after the next level
 * loads it goes to the hunt intro.
 */
using Engine.Systems.FSM;
using ZenriVik;

public class HuntModeGameoverState : GameEndState
{
	#region implemented abstract members of GameEndState
	
	protected override void OnLevelReloaded ()
	{
		base.OnLevelReloaded ();
		GotoState(GameLogic.States.HuntModePlay);
	}
	
	protected override void OnNextLevelLoaded ()
	{
		base.OnNextLevelLoaded ();
		GotoState(GameLogic.States.HuntModeIntro);
	}
	#endregion
}
