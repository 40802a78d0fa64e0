// Stand-in for Prime31's Utils.logObject and its null-safe Action.fire extensions.
using System;
using System.Collections;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Prime31
{
    public static class Utils
    {
        /// <summary>Logs an object's public fields and properties (a list or dictionary item by item).</summary>
        public static void logObject(object obj) { Debug.Log(Describe(obj, 0)); }

        static string Describe(object obj, int depth)
        {
            if (obj == null) return "null";
            if (obj is string || obj.GetType().IsPrimitive || depth > 3) return obj.ToString();
            var sb = new StringBuilder();
            var dict = obj as IDictionary;
            if (dict != null)
            {
                sb.Append("{");
                foreach (DictionaryEntry e in dict) sb.Append(" ").Append(e.Key).Append(": ").Append(Describe(e.Value, depth + 1)).Append(",");
                return sb.Append(" }").ToString();
            }
            var list = obj as IEnumerable;
            if (list != null)
            {
                sb.Append("[");
                foreach (var item in list) sb.Append(" ").Append(Describe(item, depth + 1)).Append(",");
                return sb.Append(" ]").ToString();
            }
            sb.Append(obj.GetType().Name).Append(" {");
            foreach (var f in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                sb.Append(" ").Append(f.Name).Append(": ").Append(Describe(f.GetValue(obj), depth + 1)).Append(",");
            foreach (var p in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                if (p.GetIndexParameters().Length == 0)
                    sb.Append(" ").Append(p.Name).Append(": ").Append(Describe(p.GetValue(obj), depth + 1)).Append(",");
            return sb.Append(" }").ToString();
        }
    }

    public static class ActionExtensions
    {
        public static void fire(this Action handler) { if (handler != null) handler(); }
        public static void fire<T>(this Action<T> handler, T param) { if (handler != null) handler(param); }
        public static void fire<T, U>(this Action<T, U> handler, T param1, U param2) { if (handler != null) handler(param1, param2); }
    }
}
