/*
 * Marks a renderer whose material properties change while the game runs; MobileMeshUtils leaves
 * such renderers out of the combined meshes so that their own material stays their own.
 */
using UnityEngine;

public class ChangeShaderProperties : MonoBehaviour
{
}
