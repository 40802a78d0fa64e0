// Stand-in for UnityEngine.GameObject: active state, tag, layer, components, lookups by name/tag and messages.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Internal;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal Scene m_scene;
        string m_tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_scene = new Scene(Scenes.Target);
            bool rect = components != null && components.Contains(typeof(RectTransform));
            m_transform = rect ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            ObjectOps.Register(this);
            if (components != null)
                foreach (var t in components)
                    if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is kept, unlike Unity, which accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }
        /// <summary>
        /// Null becomes "Untagged" and any other string is stored as given; Unity accepts only tags
        /// defined in the project and throws for others.
        /// </summary>
        public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (!m_activeSelf || m_destroyed) return false;
                var parent = m_transform.m_parent;
                return parent == null ? m_scene.m_handle != Scenes.PrefabHandle : parent.gameObject.activeInHierarchy;
            }
        }
        public Scene scene { get { return m_transform.root.gameObject.m_scene; } }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            Lifecycle.HierarchyActivationChanged(this, was);
        }

        public bool CompareTag(string tag) { return m_tag == tag; }

        public Component AddComponent(Type componentType) { return Lifecycle.AddComponent(this, componentType); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal IEnumerable<Component> Live() { return m_components.Where(c => !c.m_destroyed); }

        public Component GetComponent(Type type) { return Live().FirstOrDefault(type.IsInstanceOfType); }
        public T GetComponent<T>() { foreach (var c in Live()) if (c is T t) return t; return default(T); }
        public Component GetComponent(string type) { return Live().FirstOrDefault(c => ObjectOps.IsNamed(c.GetType(), type)); }
        public Component[] GetComponents(Type type) { return Live().Where(type.IsInstanceOfType).ToArray(); }
        public T[] GetComponents<T>() { return Live().OfType<T>().ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(Live().OfType<T>()); }

        internal IEnumerable<GameObject> Descendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var c in m_transform.m_children.ToArray())
                foreach (var g in c.gameObject.Descendants(includeInactive)) yield return g;
        }
        internal IEnumerable<GameObject> Ancestors()
        {
            for (var t = m_transform; t != null; t = t.m_parent) yield return t.gameObject;
        }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive) { return Descendants(includeInactive).SelectMany(g => g.Live()).FirstOrDefault(type.IsInstanceOfType); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return Descendants(includeInactive).SelectMany(g => g.Live()).OfType<T>().FirstOrDefault(); }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Descendants(includeInactive).SelectMany(g => g.Live()).Where(type.IsInstanceOfType).ToArray(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Descendants(includeInactive).SelectMany(g => g.Live()).OfType<T>().ToArray(); }
        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }

        public Component GetComponentInParent(Type type) { return Ancestors().Where(g => g.activeInHierarchy).SelectMany(g => g.Live()).FirstOrDefault(type.IsInstanceOfType); }
        public T GetComponentInParent<T>() { return Ancestors().Where(g => g.activeInHierarchy).SelectMany(g => g.Live()).OfType<T>().FirstOrDefault(); }
        public Component[] GetComponentsInParent(Type type, bool includeInactive = false) { return Ancestors().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.Live()).Where(type.IsInstanceOfType).ToArray(); }
        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return Ancestors().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.Live()).OfType<T>().ToArray(); }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(new[] { this }, methodName, value, options); }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Messages.Send(Descendants(false).ToList(), methodName, parameter, options); }
        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { Messages.Send(Ancestors().Where(g => g.activeInHierarchy).ToList(), methodName, value, options); }

        public static GameObject Find(string name) { return ObjectOps.FindGameObject(name); }
        /// <summary>
        /// Any tag is accepted and an unmatched one gives null; Unity throws a UnityException for a
        /// tag that is not defined.
        /// </summary>
        public static GameObject FindWithTag(string tag) { return ObjectOps.LiveGameObjects().FirstOrDefault(g => g.activeInHierarchy && g.CompareTag(tag)); }
    }
}
