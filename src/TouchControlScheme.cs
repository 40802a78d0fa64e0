using UnityEngine;

public class TouchControlScheme : InputControlScheme
{
    public TouchSliceInputController TouchControls;
}
