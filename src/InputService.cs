/*
 * Samples every input device once per frame, then updates the gesture engine.
 */
using Engine.Input;

using UnityEngine;

public class InputService : MonoBehaviour, Engine.Services.IInputService
{
    void Update()
    {
        foreach (IDevice device in InputDevices.All)
        {
            device.Sample();
        }

        GestureEngine.Update();
    }
}
