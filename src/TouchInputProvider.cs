/*
 * Input provider that supplies no devices: both lookups return default values, and GetDevice
 * reports false.
 */
using System;
using Engine.Input;

public class TouchInputProvider : IInputProvider
{
    public event Action<ControlSchemes> OnControlSchemeChanged;
    public bool GetDevice<T>(out T out_device) where T : IDevice
    {
        out_device = default(T);
        return false;
    }

    public T Device<T>() where T : IDevice
    {
        return default(T);
    }

    public ControlSchemes ControlScheme { get; private set; }
}
