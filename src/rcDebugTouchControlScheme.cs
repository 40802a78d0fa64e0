using UnityEngine;

public class rcDebugTouchControlScheme : InputControlScheme
{
}
