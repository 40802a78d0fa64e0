using UnityEngine;

namespace ZenriVik
{
    /// <summary>
    /// Marks the version of this build in the persistent scene.
    /// </summary>
    public class BuildVersion : MonoBehaviour
    {
    }
}
