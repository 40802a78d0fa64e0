/*
 * State signal carrying the smashed object, its original transform and the transform that replaced
 * it. Both smash components build one when they break.
 */
using UnityEngine;
using UnityEngine.Serialization;
using Engine.Systems.FSM;

public class SmashableSmashedSignal : IStateSignal
{
	public Transform Old;
	public Transform New;
    public ISmashable Smashable;

	public SmashableSmashedSignal(ISmashable smashable, Transform oldTransform, Transform newTransform)
	{
		this.Old = oldTransform;
		this.New = newTransform;
        this.Smashable = smashable;
	}
}
