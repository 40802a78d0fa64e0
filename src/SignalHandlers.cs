/*
 * The typed listeners of one signal type, kept by SignalHandling.
 */
using System;
using System.Collections.Generic;
using Engine.Messaging;

public interface ISignalHandlers
{
}

public class SignalHandlers<T> : ISignalHandlers where T : ISignal
{
	private readonly List<Action<T>> m_listeners = new List<Action<T>>();

	public void Add(Action<T> listener)
	{
		if (listener != null)
		{
			m_listeners.Add(listener);
		}
	}

	public void Remove(Action<T> listener)
	{
		m_listeners.Remove(listener);
	}

	public void Invoke(T signal)
	{
		// A copy, so listeners may subscribe or unsubscribe while being called; a failing listener
		// is logged and the rest still run.
		List<Action<T>> listeners = new List<Action<T>>(m_listeners);
		foreach (Action<T> listener in listeners)
		{
			try
			{
				listener(signal);
			}
			catch (Exception ex)
			{
				UnityEngine.Debug.LogException(ex);
			}
		}
	}
}
