/*
 * A prop that breaks when the bread hits it hard enough (Smashable, SmashableEgg). Smasher is the
 * collision that broke it, so listeners can tell which bread did it.
 */
using UnityEngine;

public interface ISmashable
{
	Collision Smasher { get; }
}
