/*
 * Touch control scheme type that adds no members to InputControlScheme.
 */
using UnityEngine;
using ZenriVik;

public class rcDebugTouchControlScheme : InputControlScheme
{
}
