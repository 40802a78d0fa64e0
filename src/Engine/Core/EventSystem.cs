/*
 * Dispatches events keyed by a struct id to listeners that each receive the id and a string-keyed
 * parameter dictionary. Listeners are stored per id in registration order. Raise walks a copy of
 * that list, so listeners added or removed during dispatch only take effect from the next Raise. A
 * listener that throws is logged through Unity and the remaining listeners still run. The
 * non-generic class only builds a one-entry parameter dictionary.
 */
using System;
using System.Collections.Generic;

namespace Engine.Core
{
    public class EventSystem
    {
        public static Dictionary<string, object> NewDictionary(string key, object value)
        {
            var dict = new Dictionary<string, object>();
            dict[key] = value;
            return dict;
        }
    }
    public class EventSystem<T> where T : struct
    {
        public delegate void EventListener(T id, Dictionary<string, object> parameters = null);

        private Dictionary<T, List<EventListener>> listeners;

        public EventSystem()
        {
            listeners = new Dictionary<T, List<EventListener>>();
        }

        public void Raise(T id, string onlyKey, object onlyValue)
        {
            var dict = new Dictionary<string, object>();
            dict[onlyKey] = onlyValue;
            Raise(id, dict);
        }

        public void Raise(T id, Dictionary<string, object> parameters = null)
        {
            if (parameters == null)
            {
                // Listeners always receive a non-null dictionary. The same instance goes to every
                // listener of this Raise, so one listener's edits are visible to the later ones.
                parameters = new Dictionary<string, object>();
            }

            if (listeners.ContainsKey(id))
            {
                var currentListeners = new List<EventListener>(listeners[id]);
                foreach (var lis in currentListeners)
                {
                    try
                    {
                        if (lis != null)
                        {
                            lis(id, parameters);
                        }
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.LogException(e);
                    }
                }
            }
        }

        public void AddListener(T id, EventListener listener)
        {
            if (!listeners.ContainsKey(id))
            {
                listeners.Add(id, new List<EventListener>());
            }
            // Duplicates are not filtered, so a listener added twice runs twice per Raise.
            listeners[id].Add(listener);
        }

        public void RemoveListener(T id, EventListener listener)
        {
            if (listeners.ContainsKey(id))
            {
                // List.Remove drops only the first matching entry, and an id whose list becomes
                // empty is removed from the map.
                listeners[id].Remove(listener);
                if (listeners[id].Count == 0)
                {
                    listeners.Remove(id);
                }
            }
        }
    }
}
