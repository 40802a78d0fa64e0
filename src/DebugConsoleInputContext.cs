/*
 * Input context for the debug console, whose actions are Submit and Undefined. The constructor
 * only forwards to the base.
 */
using Engine.Input;
using UnityEngine;
using UnityEngine.UI;

public class DebugConsoleInputContext : InputContext<DebugConsoleInputContext.Actions> 
{
	public enum Actions
	{
		Undefined,
		Submit,
	}

	public DebugConsoleInputContext( InputDeviceProvider deviceProvider
								   , Context.CriteriaPredicate criteria ) : base( deviceProvider, criteria ) {}

}
