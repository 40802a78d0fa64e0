// Stand-in for UnityEngine.Events.UnityEvent / UnityEvent<T> / UnityAction: real listener lists.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        public abstract void RemoveAllListeners();
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> m_listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_listeners.Add(call); }
        public void RemoveListener(UnityAction call) { m_listeners.Remove(call); }
        public override void RemoveAllListeners() { m_listeners.Clear(); }
        public void Invoke()
        {
            foreach (var call in m_listeners.ToArray()) call();
        }
    }

    public abstract class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> m_listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { m_listeners.Remove(call); }
        public override void RemoveAllListeners() { m_listeners.Clear(); }
        public void Invoke(T0 arg0)
        {
            foreach (var call in m_listeners.ToArray()) call(arg0);
        }
    }
}
