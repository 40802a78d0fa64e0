/*
 * Extension methods for drawing debug rays and lines from components and game objects; all three
 * bodies are empty, so calls compile and have no effect.
 */
using UnityEngine;

namespace Engine
{
    public static class DebugGameObject
    {
        public static void DrawDebugRay(this MonoBehaviour component, Vector3 start, Vector3 dir, Color color)
        { 
        }


        public static void DrawDebugRay(this GameObject go, Vector3 start, Vector3 dir, Color color)
        { 
        }

        public static void DrawDebugLine(this GameObject go, Vector3 start, Vector3 end, Color color)
        { 
        }
    }
}
