/*
 * End state for demolish mode: a restart reload leads to Play, the next level leads to Intro, and
 * leaving hides the rampage HUD.
 */
using static GameLogic;
using ZenriVik;
using ZenriVik.UI;

public class DemolishModeEnd : GameEndState
{
	public DemolishModeEnd()
	{
	}

	protected override void OnLevelReloaded()
	{
		base.OnLevelReloaded();
		AttemptTransition("Play");
	}

	protected override void OnNextLevelLoaded()
	{
		base.OnNextLevelLoaded();
		AttemptTransition("Intro");
	}

	protected override void OnExit()
	{
		base.OnExit();
		Game.HUDView.RampageHUD.Hide();
	}
}
