using Engine.Input;
using UnityEngine;

/// <summary>
/// The input interface that menus, controllers and screens add to themselves: besides the user's
/// contexts and devices, it declares new contexts and hands out the user's device provider.
/// </summary>
public class UserInputInterface : InputInterface
{
    public InputDeviceProvider Devices
    {
        get
        {
            Engine.Core.UserInput input = UserInput;
            return input != null ? input.Devices : null;
        }
    }

    public void DeclareContext<T>(T context) where T : IInputContext
    {
        UserInput.DeclareContext<T>(context);
    }
}
