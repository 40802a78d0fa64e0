// Stand-in for UnityEngine.EventSystems.EventSystem/UIBehaviour: the current event system, its selected object, and its input module run each frame.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_systems = new List<EventSystem>();
        GameObject m_selected;
        bool m_selecting;

        public static EventSystem current
        {
            get { s_systems.RemoveAll(s => s == null); return s_systems.Count > 0 ? s_systems[0] : null; }
            set
            {
                // A system that is not enabled is still put first here, while Unity reorders only
                // one already in its list.
                if (value == null) return;
                s_systems.Remove(value);
                s_systems.Insert(0, value);
            }
        }

        public GameObject currentSelectedGameObject { get { return m_selected; } }
        public bool alreadySelecting { get { return m_selecting; } }

        public void SetSelectedGameObject(GameObject selected)
        {
            // Unity logs an error on a nested call, but this returns without a word.
            if (m_selecting || selected == m_selected) return;
            m_selecting = true;
            var data = new BaseEventData(this);
            var previous = m_selected;
            if (previous != null) ExecuteEvents.Execute(previous, data, ExecuteEvents.deselectHandler);
            m_selected = selected;
            if (selected != null) ExecuteEvents.Execute(selected, data, ExecuteEvents.selectHandler);
            m_selecting = false;
        }

        // Unity's EventSystem runs its input module each frame.
        protected virtual void Update()
        {
            if (current != this) return;
            var module = GetComponent<BaseInputModule>();
            if (module != null && module.IsActive()) module.Process();
        }

        protected override void OnEnable() { if (!s_systems.Contains(this)) s_systems.Add(this); }
        protected override void OnDisable() { s_systems.Remove(this); }
    }
}
