/*
 * Keeps at most one input context per type and enumerates the stored contexts. Entries are keyed
 * by the type argument T used at the call, not by the object's runtime type.
 */
namespace Engine.Input
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;

	public class InputContextDictionary : IEnumerable<IInputContext>
	{
		IEnumerator IEnumerable.GetEnumerator()
		{
          return GetEnumerator();
		}

          public IEnumerator<IInputContext> GetEnumerator()
          {
            return m_contextsByType.Values.GetEnumerator();
          }

		Dictionary<Type, IInputContext> m_contextsByType = new Dictionary<Type, IInputContext>();

          /// <summary>
          /// AddContext&lt;IInputContext&gt;(c) and AddContext&lt;TestContext&gt;(c) use different
          /// keys, so GetContext must be called with the same T. A second add under the same T
          /// throws ArgumentException.
          /// </summary>
          public void AddContext<T>(T context) where T : Engine.Input.IInputContext
          {
            if (m_contextsByType.ContainsKey(typeof(T)))
            {
                throw new ArgumentException("Duplicate context exists.");
            }

            m_contextsByType[typeof(T)] = context;
          }

          public void RemoveContext<T>()
                    where T : IInputContext
          {
            m_contextsByType.Remove(typeof(T));
          }

          /// <summary>
          /// A missing entry yields default(T), which is null when T is a class or an interface.
          /// </summary>
          public T GetContext<T>()
                 where T : IInputContext
          {
            IInputContext context = null;
            if (m_contextsByType.TryGetValue(typeof(T), out context))
            {
              return (T) context;
            }

            return default(T);
          }

          public bool Contains<T>()
                 where T : Engine.Input.IInputContext
          {
            return m_contextsByType.ContainsKey(typeof(T));
          }
	}
}
