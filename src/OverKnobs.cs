/*
 * Marks the knobs of a cooker, which the bread turns; MobileMeshUtils leaves their renderers out of
 * the combined meshes so that they can still move.
 */
using UnityEngine;

public class OverKnobs : MonoBehaviour
{
}
