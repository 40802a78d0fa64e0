/*
 * End state for circuit races: a restart reload leads to Play, and loading the next level leads to
 * Intro.
 */
using static GameLogic;
using ZenriVik;
using ZenriVik.UI;

public class CircuitModeEnd : GameEndState
{
	public CircuitModeEnd()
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
}
