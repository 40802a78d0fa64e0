namespace Engine.Input
{
	using System;
	using System.Collections;
	using System.Reflection;

	/// <summary>
	/// Follows one gesture of a context: whether it is being performed, and who to notify when it is.
	/// </summary>
	public interface IGestureTracker<TGesture>
	{
		bool IsPerforming { get; }

		void AddHandler(Action<InputGesture, TGesture> handler);

		void AddHandler(Action<InputGesture, TGesture> handler, Func<bool> precondition);
	}

	/// <summary>
	/// A gesture declared by a context (DeclareGesture).
	/// </summary>
	public interface IGestureDecleration
	{
	}

	public static class GestureTrackerExtensions
	{
		/// <summary>
		/// Removes every registration of the handler from the tracker (the opposite of AddHandler).
		/// The context's tracker keeps its registrations in a private list of entries with a Handler field.
		/// </summary>
		public static void RemoveHandler<TGesture>(this IGestureTracker<TGesture> tracker, Action<InputGesture, TGesture> handler)
		{
			FieldInfo listField = tracker.GetType().GetField("m_handlers", BindingFlags.Instance | BindingFlags.NonPublic);
			IList handlers = listField == null ? null : listField.GetValue(tracker) as IList;
			if (handlers == null)
			{
				return;
			}

			for (int i = handlers.Count - 1; i >= 0; --i)
			{
				object entry = handlers[i];
				FieldInfo handlerField = entry.GetType().GetField("Handler");
				if (handlerField != null && Equals(handlerField.GetValue(entry), handler))
				{
					handlers.RemoveAt(i);
				}
			}
		}
	}
}
