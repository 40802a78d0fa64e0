/*
 * Provides an axis whose value is always zero and whose state is the default AxisState.
 */
namespace Engine.Input
{
	using UnityEngine;

	public class EmptyInputAxis : IInputAxis
    {
        public float Value { get { return 0.0f; } }

		public void Sample() { }

        public AxisState GetState { get { return s_dummyAxis; } }

        private static AxisState s_dummyAxis = default(AxisState);
	}
}
