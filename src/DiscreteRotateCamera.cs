/*
 * Signal carrying the d-pad direction of one camera rotation step.
 */
using UnityEngine;
using Engine.Messaging;

public class DiscreteRotateCamera : ISignal
{
	public DPadDirections Direction;

	public DiscreteRotateCamera(DPadDirections direction)
	{
		Direction = direction;
	}
}
