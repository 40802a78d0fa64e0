public class BlankState : GameState
{
	public BlankState()
	{
	}
}
