/*
 * One control point of a TubeRenderer: a child object that the tube passes through (a cable's
 * chain link, a squeezed-out ribbon's segment).
 */
using UnityEngine;

public class TubeRendererPoint : MonoBehaviour
{
}
