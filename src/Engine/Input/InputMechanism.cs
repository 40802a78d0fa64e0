/*
 * Base input mechanism whose Sample does nothing unless a subclass overrides it.
 */
namespace Engine.Input
{
	using UnityEngine;

	public class InputMechanism : IInputMechanism
	{
		public virtual void Sample() {}
	}
}
