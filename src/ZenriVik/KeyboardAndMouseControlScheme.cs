/*
 * A keyboard-and-mouse control scheme that uses the base activation behavior unchanged.
 */
namespace ZenriVik
{
    using UnityEngine;

    public class KeyboardAndMouseControlScheme : InputControlScheme
    {
    }
}
