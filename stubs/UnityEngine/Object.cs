// Stand-in for UnityEngine.Object: name, instance id, fake-null after destruction, Destroy/Instantiate/Find.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Internal;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        int m_id;
        string m_name = "";
        internal bool m_destroyed;
        internal bool m_destroyQueued;

        public virtual string name { get { return m_name; } set { m_name = value; } }
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { if (m_id == 0) m_id = --s_nextId; return m_id; }
        public override int GetHashCode() { return GetInstanceID(); }
        /// <summary>
        /// Passing in a destroyed object gives false here, even when that object is this one,
        /// because o != null fails for it. Unity compares instance ids there, so the same object is
        /// equal to itself.
        /// </summary>
        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            var o = other as Object;
            return o != null && this == o;
        }
        public override string ToString() { return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
        /// <summary>
        /// Here any two null or destroyed objects compare equal, even two different ones. Unity
        /// compares instance ids once neither reference is null, so two different destroyed objects
        /// are not equal there.
        /// </summary>
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { ObjectOps.Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { ObjectOps.DestroyNow(obj); }
        /// <summary>
        /// This stub ignores allowDestroyingAssets. Unity refuses to destroy an asset unless that
        /// flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { ObjectOps.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target) { ObjectOps.DontDestroyOnLoad(target); }

        public static Object Instantiate(Object original) { return ObjectOps.Instantiate(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return ObjectOps.Instantiate(original, parent, false, null, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return ObjectOps.Instantiate(original, parent, instantiateInWorldSpace, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return ObjectOps.Instantiate(original, null, true, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return ObjectOps.Instantiate(original, parent, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

        public static Object FindObjectOfType(Type type) { return ObjectOps.Find(type, false).FirstOrDefault(); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type type) { return ObjectOps.FindArray(type, false); }
        public static T[] FindObjectsOfType<T>() where T : Object { return ObjectOps.Find(typeof(T), false).Cast<T>().ToArray(); }
    }
}
