// Stand-in engine internals: the registry of live objects, destruction, DontDestroyOnLoad, lookups and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine.Internal
{
    static class ObjectOps
    {
        static readonly List<GameObject> s_gameObjects = new List<GameObject>();
        static readonly List<ScriptableObject> s_assets = new List<ScriptableObject>();
        static readonly List<Object> s_destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> s_delayed = new List<KeyValuePair<float, Object>>();
        static readonly Assembly s_engine = typeof(Object).Assembly;

        internal static void Register(GameObject g) { s_gameObjects.Add(g); }
        internal static IEnumerable<GameObject> LiveGameObjects() { return s_gameObjects.Where(g => !g.m_destroyed).ToArray(); }

        internal static IEnumerable<Object> Find(Type type, bool includeInactive)
        {
            foreach (var g in LiveGameObjects())
            {
                if (type.IsInstanceOfType(g) && (includeInactive || g.activeInHierarchy)) yield return g;
                if (!includeInactive && !g.activeInHierarchy) continue;
                foreach (var c in g.Live().ToArray()) if (type.IsInstanceOfType(c)) yield return c;
            }
            foreach (var a in s_assets.ToArray()) if (!a.m_destroyed && type.IsInstanceOfType(a)) yield return a;
        }
        internal static Object[] FindArray(Type type, bool includeInactive)
        {
            var found = Find(type, includeInactive).ToArray();
            var result = (Object[])Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Length);
            Array.Copy(found, result, found.Length);
            return result;
        }

        internal static GameObject FindGameObject(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var g in LiveGameObjects())
                    if (g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy)
                    {
                        var t = g.transform.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            return LiveGameObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        internal static bool IsNamed(Type t, string name) { return t.Name == name || t.FullName == name; }
        internal static Type TypeByName(string name)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in types) if (IsNamed(t, name)) return t;
            }
            return null;
        }

        internal static ScriptableObject CreateAsset(Type type)
        {
            if (type == null) return null;
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            s_assets.Add(so);
            Lifecycle.Message(so, "Awake");
            Lifecycle.Message(so, "OnEnable");
            return so;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
            if (go == null) return;
            // Unity applies DontDestroyOnLoad only to root GameObjects or to components on root
            // GameObjects, and logs a warning otherwise; this stub instead moves the target's
            // whole root hierarchy into the DontDestroyOnLoad scene.
            go.transform.root.gameObject.m_scene = new Scene(Scenes.DontDestroyHandle);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!obj || obj.m_destroyQueued) return;
            if (t > 0f) { s_delayed.Add(new KeyValuePair<float, Object>(Time.s_time + t, obj)); return; }
            obj.m_destroyQueued = true;
            s_destroyQueue.Add(obj);
        }

        internal static void ProcessDestroys()
        {
            for (int i = 0; i < s_delayed.Count; i++)
                if (s_delayed[i].Key <= Time.s_time) { Destroy(s_delayed[i].Value, 0f); s_delayed.RemoveAt(i--); }
            while (s_destroyQueue.Count > 0)
            {
                var batch = s_destroyQueue.ToArray();
                s_destroyQueue.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
            s_gameObjects.RemoveAll(g => g.m_destroyed);
            s_assets.RemoveAll(a => a.m_destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
            var go = obj as GameObject;
            if (go != null) { DestroyGameObject(go); return; }
            var t = obj as Transform;
            if (t != null) { Debug.LogError("Destroying the transform component is not allowed: destroy the GameObject instead (" + t.name + ")"); return; }
            var c = obj as Component;
            if (c != null)
            {
                var mb = c as MonoBehaviour;
                if (mb != null) Lifecycle.Teardown(mb);
                c.m_destroyed = true;
                if (c.m_gameObject != null) c.m_gameObject.m_components.Remove(c);
                return;
            }
            var so = obj as ScriptableObject;
            if (so != null) { Lifecycle.Message(so, "OnDisable"); Lifecycle.Message(so, "OnDestroy"); }
            obj.m_destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            var all = go.Descendants(true).ToList();
            foreach (var g in all)
                foreach (var c in g.m_components.ToArray())
                    if (c is MonoBehaviour) Lifecycle.Teardown((MonoBehaviour)c);
            var parent = go.transform.m_parent;
            if (parent != null) parent.m_children.Remove(go.transform);
            go.transform.m_parent = null;
            foreach (var g in all)
            {
                foreach (var c in g.m_components) c.m_destroyed = true;
                g.m_destroyed = true;
            }
        }

        internal static void Reset()
        {
            foreach (var g in s_gameObjects.ToArray()) if (g.transform.m_parent == null) DestroyNow(g);
            foreach (var a in s_assets.ToArray()) DestroyNow(a);
            s_gameObjects.Clear(); s_assets.Clear(); s_destroyQueue.Clear(); s_delayed.Clear();
        }

        // ---- Instantiate: clone the hierarchy, then copy the fields, remapping references into the clone.

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var so = original as ScriptableObject;
            if (so != null)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                copy.name = so.name + "(Clone)";
                CopyFields(so, copy, typeof(ScriptableObject), map, 0);
                s_assets.Add(copy);
                Lifecycle.Message(copy, "Awake");
                Lifecycle.Message(copy, "OnEnable");
                return copy;
            }
            var srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (srcGo == null)
            {
                var plain = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
                CopyFields(original, plain, typeof(Object), map, 0);
                plain.name = original.name + "(Clone)";
                return plain;
            }

            GameObject clone;
            Lifecycle.s_defer++;
            try
            {
                clone = CloneTree(srcGo, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component && !(pair.Key is Transform))
                        CopyFields(pair.Key, pair.Value, typeof(Component), map, 0);
                clone.name = srcGo.name + "(Clone)";
                var src = srcGo.transform; var ct = clone.transform;
                if (position.HasValue)
                {
                    if (parent != null) ct.SetParent(parent, false);
                    ct.position = position.Value; ct.rotation = rotation.Value;
                }
                else if (parent != null)
                {
                    if (worldSpace) { ct.localPosition = src.position; ct.localRotation = src.rotation; }
                    ct.SetParent(parent, worldSpace);
                }
                else { ct.localPosition = src.position; ct.localRotation = src.rotation; }
            }
            finally { Lifecycle.s_defer--; }
            Lifecycle.RefreshTree(clone);
            return original is Component ? (Object)map[original] : clone;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var rect = src.transform as RectTransform;
            var g = rect != null ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            g.m_activeSelf = src.m_activeSelf;
            g.tag = src.tag; g.layer = src.layer; g.isStatic = src.isStatic; g.hideFlags = src.hideFlags;
            map[src] = g; map[src.transform] = g.transform;
            var t = g.transform;
            t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
            if (rect != null)
            {
                var r = (RectTransform)t;
                r.anchorMin = rect.anchorMin; r.anchorMax = rect.anchorMax; r.pivot = rect.pivot; r.sizeDelta = rect.sizeDelta;
            }
            foreach (var c in src.Live().ToArray())
            {
                if (c is Transform) continue;
                var copy = Lifecycle.Attach(g, c.GetType());
                var b = c as Behaviour;
                if (b != null) ((Behaviour)copy).m_enabled = b.m_enabled;
                map[c] = copy;
            }
            foreach (var child in src.transform.m_children.ToArray())
            {
                var cc = CloneTree(child.gameObject, map);
                cc.transform.m_parent = t;
                t.m_children.Add(cc.transform);
            }
            return g;
        }

        static bool IsEngine(Type t) { return t.Assembly == s_engine; }

        static void CopyFields(object src, object dst, Type stopAt, Dictionary<object, object> map, int depth)
        {
            for (var type = src.GetType(); type != null && type != stopAt && type != typeof(Object)
                 && type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(object); type = type.BaseType)
            {
                bool all = IsEngine(type);
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!all && !Serialized(f)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, all, depth));
                }
            }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return SerializableType(f.FieldType);
        }

        static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            if (IsEngine(t)) return !typeof(Delegate).IsAssignableFrom(t);
            if (t.IsAbstract || t.IsInterface || t.IsGenericType || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object v, Dictionary<object, object> map, bool all, int depth)
        {
            if (v == null) return null;
            var o = v as Object;
            if (!ReferenceEquals(o, null)) { object m; return map.TryGetValue(o, out m) ? m : o; }
            var t = v.GetType();
            // An event's listener on an object of the clone calls the clone's copy, as Unity remaps a persistent call's target.
            var d = v as Delegate;
            if (d != null) return Delegate.Combine(Array.ConvertAll(d.GetInvocationList(), e => { object m; return e.Target is Object && map.TryGetValue(e.Target, out m) ? Delegate.CreateDelegate(e.GetType(), m, e.Method) : e; }));
            // Past ten nested levels, this stub gives the clone the source's own object. Unity's
            // serializer instead stops at its depth limit of 10 and does not carry deeper data
            // into the clone.
            if (t.IsPrimitive || t.IsEnum || v is string || depth > 10) return v;
            if (t.IsArray)
            {
                var a = (Array)v;
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, all, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) list.Add(CopyValue(e, map, all, depth + 1));
                return list;
            }
            if (!all && !IsEngine(t) && !SerializableType(t)) return v;
            if (all && !IsEngine(t) && !t.IsValueType) return v;
            object clone = t.IsValueType ? RuntimeHelpers.GetObjectValue(v)
                : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            for (var type = t; type != null && type != typeof(object) && type != typeof(ValueType); type = type.BaseType)
            {
                bool allHere = IsEngine(type);
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!allHere && !Serialized(f)) continue;
                    f.SetValue(clone, CopyValue(f.GetValue(v), map, allHere, depth + 1));
                }
            }
            return clone;
        }
    }
}
