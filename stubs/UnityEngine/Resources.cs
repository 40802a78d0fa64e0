// Stand-in for UnityEngine.Resources: assets the host registered by path; FindObjectsOfTypeAll over every live object.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Internal;

namespace UnityEngine
{
    public sealed class Resources
    {
        internal static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o;
            return s_assets.TryGetValue(path, out o) && o && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }
        public static Object[] FindObjectsOfTypeAll(Type type) { return ObjectOps.FindArray(type, true); }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return ObjectOps.Find(typeof(T), true).Cast<T>().ToArray(); }
        /// <summary>
        /// Nothing is unloaded here, and the operation is already complete when it is returned. In
        /// Unity it frees unused assets over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
    }
}
