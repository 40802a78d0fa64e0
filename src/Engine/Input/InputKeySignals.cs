/*
 * Groups key signal types; HeldSignal is an input signal whose IsTriggering always reads false.
 */
namespace Engine.Input
{
	using UnityEngine;

	public class InputKeySignals
	{
		public HeldSignal Held(float duration = 0.0f)
		{
			return null;
		}

		public class HeldSignal: IInputSignal
		{
			public bool IsTriggering
			{
				get
				{
					return false;
				}
			}
		}
	}
}
