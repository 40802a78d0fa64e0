/*
 * Shared vectors and rotations under Engine.Constants. The nested classes reuse the names Vector3,
 * Vector2 and Quaternion, so the Unity types must be written fully qualified throughout this file.
 * Quaternion.Forward is LookRotation of +Z, which is the identity rotation, and Backward is a half
 * turn about the up axis.
 */
using UnityEngine;

namespace Engine
{
    public static class Constants
    {
        public static class Vector3
        {
            public static readonly UnityEngine.Vector3 Zero = UnityEngine.Vector3.zero;
            public static readonly UnityEngine.Vector3 One = UnityEngine.Vector3.one;

            public static readonly UnityEngine.Vector3 Forward = new UnityEngine.Vector3(0f, 0f, 1f);
            public static readonly UnityEngine.Vector3 Backward = new UnityEngine.Vector3(0f, 0f, -1f);
            public static readonly UnityEngine.Vector3 Up = new UnityEngine.Vector3(0f, 1f, 0f);
            public static readonly UnityEngine.Vector3 Down = new UnityEngine.Vector3(0f, -1f, 0f);
            public static readonly UnityEngine.Vector3 Left = new UnityEngine.Vector3(-1f, 0f, 0f);
            public static readonly UnityEngine.Vector3 Right = new UnityEngine.Vector3(1f, 0f, 0f);
        }

        public static class Vector2
        {
            public static UnityEngine.Vector2 Zero = UnityEngine.Vector2.zero;
        }

        public static class Quaternion
        {
            public static UnityEngine.Quaternion Identity = UnityEngine.Quaternion.identity;
            /// <summary>
            /// Constants.Vector3.Forward here refers to the nested class, not to
            /// UnityEngine.Vector3.forward, though both equal (0,0,1).
            /// </summary>
            public static UnityEngine.Quaternion Forward = UnityEngine.Quaternion.LookRotation(Constants.Vector3.Forward);
            public static UnityEngine.Quaternion Backward = UnityEngine.Quaternion.LookRotation(Constants.Vector3.Backward);
        }
    }
}
