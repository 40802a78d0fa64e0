/*
 * State signal carrying the bread whose edibility reached zero.
 */
using Engine.Systems.FSM;

public class BreadBecameInedibleSignal : IStateSignal
{
	public BreadControl Bread;

	public BreadBecameInedibleSignal(BreadControl bread)
	{
		Bread = bread;
	}
}
