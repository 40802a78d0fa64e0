// Stand-in engine internals: adding components and the Awake/OnEnable/Start/OnDisable/OnDestroy messages, found by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Internal
{
    static class Lifecycle
    {
        internal static int s_defer;
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_startQueue = new List<MonoBehaviour>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        // A parameterless instance method of that name, declared by the object's class or a base class, of any access.
        internal static MethodInfo Method(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!s_methods.TryGetValue(type, out byName)) s_methods[type] = byName = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (byName.TryGetValue(name, out m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0 && !x.IsGenericMethodDefinition);
            byName[name] = m;
            return m;
        }

        // Calls a message; an exception it throws is logged, as Unity does. Returns what the method returned.
        internal static object Message(object target, string name)
        {
            var m = Method(target.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(target, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return null;
        }

        // A one-argument message (OnLevelWasLoaded(int), OnApplicationPause(bool)...), if the class has it.
        internal static void Message(object target, string name, object arg)
        {
            MethodInfo m = null;
            for (var t = target.GetType(); t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsInstanceOfType(arg));
            if (m == null) return;
            try { m.Invoke(target, new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        internal static Component Attach(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = go;
            go.m_components.Add(c);
            var mb = c as MonoBehaviour;
            if (mb != null) s_behaviours.Add(mb);
            return c;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(go.transform is RectTransform)) UseRectTransform(go);
                return type.IsInstanceOfType(go.transform) ? go.transform : null;
            }
            if (type.IsDefined(typeof(DisallowMultipleComponent), true) && go.GetComponent(type) != null) return null;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var need in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (need != null && go.GetComponent(need) == null) go.AddComponent(need);
            var c = Attach(go, type);
            var mb = c as MonoBehaviour;
            if (mb != null) Refresh(mb);
            return c;
        }

        static void UseRectTransform(GameObject go)
        {
            var old = go.m_transform;
            var rect = new RectTransform();
            rect.m_gameObject = go;
            rect.localPosition = old.localPosition; rect.localRotation = old.localRotation; rect.localScale = old.localScale;
            rect.m_parent = old.m_parent;
            if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = rect;
            foreach (var child in old.m_children) { child.m_parent = rect; rect.m_children.Add(child); }
            go.m_components[go.m_components.IndexOf(old)] = rect;
            go.m_transform = rect;
            old.m_destroyed = true;
        }

        // Brings a script's messages in line with its state: Awake once active, OnEnable/OnDisable as it goes live or not.
        internal static void Refresh(MonoBehaviour b)
        {
            if (s_defer > 0 || b.m_destroyed || b.m_gameObject == null) return;
            var go = b.m_gameObject;
            bool active = go.activeInHierarchy;
            if (active && !b.m_awoken)
            {
                b.m_awoken = true;
                Message(b, "Awake");
                if (b.m_destroyed) return;
                active = go.activeInHierarchy;
            }
            bool live = active && b.m_enabled;
            if (live && !b.m_live)
            {
                b.m_live = true;
                if (!b.m_started && !b.m_startQueued) { b.m_startQueued = true; s_startQueue.Add(b); }
                Message(b, "OnEnable");
            }
            else if (!live && b.m_live)
            {
                b.m_live = false;
                Message(b, "OnDisable");
            }
            if (!go.activeInHierarchy) { Coroutines.StopAll(b); }
        }

        internal static void RefreshTree(GameObject root)
        {
            foreach (var g in root.Descendants(true).ToArray())
                foreach (var c in g.m_components.ToArray())
                    if (c is MonoBehaviour) Refresh((MonoBehaviour)c);
        }

        internal static void RefreshAll()
        {
            foreach (var g in ObjectOps.LiveGameObjects())
                if (g.transform.m_parent == null) RefreshTree(g);
        }

        internal static void HierarchyActivationChanged(GameObject go, bool wasActive)
        {
            if (go.activeInHierarchy != wasActive) RefreshTree(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if (mb != null) Refresh(mb);
        }

        internal static void Teardown(MonoBehaviour b)
        {
            if (b.m_destroyed) return;
            if (b.m_live) { b.m_live = false; Message(b, "OnDisable"); }
            if (b.m_awoken) Message(b, "OnDestroy");
            Coroutines.StopAll(b);
            Invokes.Cancel(b, null);
            b.m_destroyed = true;
        }

        internal static void RunStarts()
        {
            while (s_startQueue.Count > 0)
            {
                var batch = s_startQueue.ToArray();
                s_startQueue.Clear();
                foreach (var b in batch)
                {
                    b.m_startQueued = false;
                    if (b.m_destroyed || b.m_started || !b.m_live) continue;
                    b.m_started = true;
                    var r = Message(b, "Start") as IEnumerator;
                    if (r != null) b.StartCoroutine(r);
                }
            }
        }

        internal static void Call(string name)
        {
            RunStarts();
            foreach (var b in s_behaviours.ToArray())
                if (b.m_live && b.m_started && !b.m_destroyed && Method(b.GetType(), name) != null) Message(b, name);
        }

        internal static void Broadcast(string name)
        {
            foreach (var b in s_behaviours.ToArray())
                if (!b.m_destroyed && b.m_gameObject.activeInHierarchy && Method(b.GetType(), name) != null) Message(b, name);
        }

        internal static void Compact() { s_behaviours.RemoveAll(b => b.m_destroyed); }

        internal static void Reset() { s_behaviours.Clear(); s_startQueue.Clear(); s_defer = 0; }
    }

    static class Messages
    {
        internal static void Send(IList<GameObject> targets, string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var go in targets)
            {
                if (go.m_destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.Live().ToArray())
                {
                    if (!(c is MonoBehaviour)) continue;
                    var m = Find(c.GetType(), methodName, value);
                    if (m == null) continue;
                    received = true;
                    try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value }); }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver && targets.Count > 0)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        static MethodInfo Find(Type type, string name, object value)
        {
            for (var t = type; t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0) return m;
                    if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) return m;
                }
            return null;
        }
    }
}
