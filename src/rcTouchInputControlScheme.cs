using UnityEngine;
using Engine.Input;

public class rcTouchInputControlScheme : InputControlScheme {
}
