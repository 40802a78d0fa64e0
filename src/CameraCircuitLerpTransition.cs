/*
 * Adds nothing to CameraCircuitTransition; it serves as a separate component type.
 */
using UnityEngine;
using Engine;

public class CameraCircuitLerpTransition : CameraCircuitTransition 
{}
