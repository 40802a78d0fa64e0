/*
 * Input control scheme that carries a reference to the touch slice controller.
 */
using UnityEngine;
using ZenriVik;

public class TouchControlScheme : InputControlScheme
{
    public TouchSliceInputController TouchControls;
}
