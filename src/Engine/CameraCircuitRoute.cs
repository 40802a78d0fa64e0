/*
 * An empty component that holds no data and does nothing.
 */
using UnityEngine;

namespace Engine
{
    public class CameraCircuitRoute : MonoBehaviour
    {
        
    }

}
