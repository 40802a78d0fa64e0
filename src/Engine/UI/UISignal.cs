/*
 * Empty component with no fields or methods; it only marks a GameObject.
 */
using UnityEngine;

namespace Engine.UI
{
    public class UISignal : MonoBehaviour
    {
    }
}
