/*
 * Empty subclass of InputControlScheme that adds no members of its own.
 */
using UnityEngine;
using ZenriVik;
using Engine.Input;

public class rcTouchInputControlScheme : InputControlScheme {
}
