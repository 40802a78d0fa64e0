// Stand-in for UnityEngine.ScriptableObject: a data asset made with CreateInstance (Awake/OnEnable called).
using System;
using UnityEngine.Internal;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) { return ObjectOps.CreateAsset(type); }
        public static ScriptableObject CreateInstance(string className) { return CreateInstance(ObjectOps.TypeByName(className)); }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }
}
