/*
 * Adds no behaviour of its own; all dolly-zoom logic is inherited.
 */
using Engine.Cameras;
using UnityEngine;
using UnityEngine.Rendering;

public class CircuitIntroDollyCamera : DollyZoomCameraModifier
{
}
