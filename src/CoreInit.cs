/*
 * At start, sets up HOTween with its overwrite manager and, in debug builds only, adds memory and
 * physics debugging components.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Holoville.HOTween;

public class CoreInit : MonoBehaviour
{
	private void Start()
	{
        HOTween.Init(false, false, true);
        HOTween.EnableOverwriteManager(true);

        if (Debug.isDebugBuild)
        {
            gameObject.AddComponent <MemoryMonitor>();
            gameObject.AddComponent<PhysicsDebugger>();
        }
    }
}
