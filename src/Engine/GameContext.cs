/*
 * Registry holding at most one Context per type key, where the key is the generic argument T at
 * the call site rather than the object's runtime type. Query and IsValid report false for
 * unregistered or invalid contexts, and the predicate overload only runs its predicate on a valid
 * one. Update refreshes every registered context.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Engine
{
    public class GameContext
    {
        private Dictionary<Type, Context> m_contextsByType = new Dictionary<Type, Context>();

        public bool IsValid<T>() where T : Context
        {
            Context context;
            return (m_contextsByType.TryGetValue(typeof(T), out context)) && context.IsValid;
        }

		public bool Query<T>() where T : Context
		{
			Context context;
			m_contextsByType.TryGetValue(typeof(T), out context);
			return (context != null && context.IsValid);
		}

		public bool Query<T>(Predicate<T> query) where T : Context
		{
			Context context;
			m_contextsByType.TryGetValue(typeof(T), out context);

			if (context == null || !context.IsValid)
				return false;

			// The cast always succeeds, because Add stored this instance under typeof(T) as a T.
			return query(context as T);
		}

		public T Get<T>() where T : Context
		{
			Context context;
			m_contextsByType.TryGetValue(typeof(T), out context);
			return context as T;
		}

		public void Add<T>(T context) where T : Context
        {
            if (m_contextsByType.ContainsKey(typeof(T)))
            {
                throw new Exception("Duplicate contexts declared.");
            }

            m_contextsByType.Add(typeof(T), context);
        }

        /// <summary>
        /// The argument is used only for its type T; whatever instance is registered under T is
        /// removed.
        /// </summary>
        public void Remove<T>(T context) where T : Context
        {
            if (!m_contextsByType.ContainsKey(typeof(T)))
            {
                throw new Exception("Contexts not declared.");
            }

            m_contextsByType.Remove(typeof(T));
        }

        public void Update()
        {
            // Adding or removing contexts from inside a context's Update throws
            // InvalidOperationException, since this loop is enumerating the dictionary.
            foreach (var kv in m_contextsByType)
            {
                kv.Value.Update();
            }
        }
    }
}
