/*
 * Declares a global context whose criteria always return true and whose gestures are Undefined and
 * ToggleConsole.
 */
using Engine.Input;
using UnityEngine;

public class GlobalInputContext : InputContext<GlobalInputContext.Actions>
{
    public GlobalInputContext(IInputProvider deviceProvider) : base(deviceProvider, () => true) { }

    public enum Actions
    {
        Undefined,
        ToggleConsole,
    }
}
