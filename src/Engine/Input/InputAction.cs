/*
 * Represents an action that is triggered when any of its bindings triggers. Each binding needs all
 * of its own gestures, so an action is an OR over groups of ANDed gestures.
 */
namespace Engine.Input
{
	using UnityEngine;

	public class InputAction : IInputAction
	{
		public InputAction(params InputGesture[] gestures)
		{
			foreach (InputGesture gesture in gestures)
			{
				Bindings.AddBinding(new InputBinding(gesture));
			}
		}

		public InputAction()
		{
		}

		public InputAction(params InputBinding[] bindings)
		{
			m_bindings.AddBinding(bindings);
		}

		public bool IsTriggered
		{
			get
			{
				foreach (InputBinding binding in Bindings)
				{
					if (binding.IsTriggering)
					{
						return true;
					}
				}
				return false;
			}
		}

		public InputBindings Bindings { get { return m_bindings; } }

		private readonly InputBindings m_bindings = new InputBindings();
	}
}
