/*
 * Routes signals to listeners in two ways: filtered listeners, kept in one list, see every
 * broadcast and run when their predicate accepts it, while typed listeners are grouped per signal
 * type in a dictionary. Broadcast runs the filtered listeners first, then the typed group
 * registered under the exact type it was called with. Filtered listeners are removed with the
 * handle returned when they subscribe, and typed ones by passing the same delegate again.
 */
using System;
using System.Collections.Generic;
using Engine.Messaging;

public class SignalHandling
{
	/// <summary>
	/// Keyed by typeof(T) at subscription. Broadcast looks up its compile-time type, so a signal
	/// sent through a base type does not reach listeners of its concrete type.
	/// </summary>
	private Dictionary<Type, ISignalHandlers> m_signalHandlersByType = new Dictionary<Type, ISignalHandlers>();
	private List<KeyValuePair<Predicate<ISignal>, Action<ISignal>>> m_genericSignalHandlers = new List<KeyValuePair<Predicate<ISignal>, Action<ISignal>>>();

	public void ListenForSignals(Action<ISignal> listener, out object deletionHandle)
	{
		KeyValuePair<Predicate<ISignal>, Action<ISignal>> handler = new KeyValuePair<Predicate<ISignal>, Action<ISignal>>(signal => true, listener);
		m_genericSignalHandlers.Add(handler);
		// The handle is the boxed pair. StopListeningForSignals removes the first list entry equal
		// to it, comparing both predicate and listener.
		deletionHandle = handler;
	}

	public void ListenForSignals(Predicate<ISignal> conditions, Action<ISignal> listener, out object deletionHandle)
	{
		KeyValuePair<Predicate<ISignal>, Action<ISignal>> handler = new KeyValuePair<Predicate<ISignal>, Action<ISignal>>(conditions, listener);
		m_genericSignalHandlers.Add(handler);
		deletionHandle = handler;
	}

	public void StopListeningForSignals(object deletionHandle)
	{
		if(deletionHandle == null)
		{
			return;
		}

		if(deletionHandle is KeyValuePair<Predicate<ISignal>, Action<ISignal>>)
		{
			m_genericSignalHandlers.Remove((KeyValuePair<Predicate<ISignal>, Action<ISignal>>)deletionHandle);
		}
	}

	public void UnListenForSignal<T>(Action<T> listener) where T : ISignal
	{
		ISignalHandlers untypedHandlers;
		if(m_signalHandlersByType.TryGetValue(typeof(T), out untypedHandlers))
		{
			SignalHandlers<T> typedHandlers = untypedHandlers as SignalHandlers<T>;
			if(typedHandlers != null)
			{
				typedHandlers.Remove(listener);
			}
		}
	}

	public void ListenForSignal<T>(Action<T> listener) where T : ISignal
	{
		ISignalHandlers untypedHandlers;
		SignalHandlers<T> typedHandlers;
		if(m_signalHandlersByType.TryGetValue(typeof(T), out untypedHandlers))
		{
			typedHandlers = untypedHandlers as SignalHandlers<T>;
			if(typedHandlers == null)
			{
				// Reached only if the entry stored under typeof(T) is another handler type, since
				// the else branch below always stores SignalHandlers<T>.
				throw new NullReferenceException("typedHandlers");
			}
		}
		else
		{
			typedHandlers = new SignalHandlers<T>();
			m_signalHandlersByType.Add(typeof(T), typedHandlers);
		}

		typedHandlers.Add(listener);
	}

	public void Broadcast<T>(T signal) where T : ISignal
	{
		// Iterates a copy so listeners can subscribe or unsubscribe during the broadcast. Each
		// failing filter or listener is logged and the rest still run.
		List<KeyValuePair<Predicate<ISignal>, Action<ISignal>>> genericHandlersCopy = new List<KeyValuePair<Predicate<ISignal>, Action<ISignal>>>(m_genericSignalHandlers);
		foreach(KeyValuePair<Predicate<ISignal>, Action<ISignal>> handler in genericHandlersCopy)
		{
			try
			{
				if (handler.Key != null && handler.Key(signal))
				{
					handler.Value.SafeInvoke(signal);
				}
			}
			catch(Exception ex)
			{
				UnityEngine.Debug.LogException(ex);
			}
		}

		ISignalHandlers untypedHandlers;
		if(m_signalHandlersByType.TryGetValue(typeof(T), out untypedHandlers))
		{
			SignalHandlers<T> typedHandlers = untypedHandlers as SignalHandlers<T>;
			if(typedHandlers != null)
			{
				typedHandlers.Invoke(signal);
			}
		}
	}
}
