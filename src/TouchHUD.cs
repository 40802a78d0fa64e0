/*
 * Holds the touch HUD's camera-turn slider and look stick, and also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TouchHUD : MonoBehaviour
{
    public CameraTurnSliderUI CameraTurnUI;
    public VirtualAnalogStick LookAnalog;
}
