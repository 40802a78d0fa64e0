using Engine.Input;
using UnityEngine;

/// <summary>
/// A component's way to the player's input: the input contexts and devices of the user it serves
/// (the first user, the player). Holds no state, so it works however it was added.
/// </summary>
public class InputInterface : MonoBehaviour
{
    protected Engine.Core.UserInput UserInput
    {
        get
        {
            Engine.Core.User user = Game.User[0];
            return user != null ? user.Input : null;
        }
    }

    public T Context<T>() where T : IInputContext
    {
        Engine.Core.UserInput input = UserInput;
        return input != null ? input.Context<T>() : default(T);
    }

    public T Device<T>() where T : IDevice
    {
        Engine.Core.UserInput input = UserInput;
        return input != null ? input.Device<T>() : default(T);
    }
}
