/*
 * Holds references to the touch UI panels for mode type, mode options, virtual bread and the debug
 * camera button.
 */
using UnityEngine;
using Assets.Scripts.GameComponents;

public class TouchBreadUI : MonoBehaviour
{
    public RectTransform ModeTypeSelectUI;
    public RectTransform ModeOptionSelectUI;
    public RectTransform VirtualBreadUI;
    public RectTransform DebugCameraButtonUI;
}
