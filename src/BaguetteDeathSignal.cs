using Engine.Systems.FSM;

/// <summary>
/// The baguette has been destroyed in a zero gravity level; the play state loses the level.
/// </summary>
public class BaguetteDeathSignal : IStateSignal
{
	public BreadControl Bread;

	public BaguetteDeathSignal(BreadControl bread)
	{
		Bread = bread;
	}
}
