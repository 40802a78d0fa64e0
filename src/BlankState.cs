/*
 * A game state with no behaviour beyond what GameState gives.
 */
using ZenriVik;
public class BlankState : GameState
{
	public BlankState()
	{
	}
}
