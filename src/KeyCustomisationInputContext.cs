/*
 * An input context typed on the main menu's gesture set. It forwards its provider and criteria to
 * the base and defines no bindings itself.
 */
using static Context;
using UnityEngine;
using Engine.Input;
using Engine.Input.Devices;
using Engine.Input.Devices.Generic;
using Engine.Input.Gestures.Gamepad;

public class KeyCustomisationInputContext : InputContext<MainMenuInputContext.Gestures>
{
    public enum Gestures
    {
        None,
    }

    public KeyCustomisationInputContext(IInputProvider deviceProvider, CriteriaPredicate criteria)
        : base(deviceProvider, criteria)
    {
    }
}
