// Stand-in for the small UnityEngine enums and structs of the object model: HideFlags, SendMessageOptions, Space, LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8,
        DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public enum Space { World = 0, Self = 1 }

    public struct LayerMask
    {
        static readonly Dictionary<int, string> s_names = new Dictionary<int, string>
        {
            { 0, "Default" }, { 1, "TransparentFX" }, { 2, "Ignore Raycast" }, { 4, "Water" }, { 5, "UI" }
        };

        int m_Mask;
        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        internal static void Define(int layer, string name) { s_names[layer] = name; }
        /// <summary>
        /// Only the five built-in names and those given to Define are known here, where Unity reads
        /// the project's layer settings; an unknown name gives -1.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            foreach (var kv in s_names) if (kv.Value == layerName) return kv.Key;
            return -1;
        }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception innerException) : base(message, innerException) { }
    }
}
