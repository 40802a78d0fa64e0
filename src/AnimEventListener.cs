/*
 * Routes animation events to AnimNotify components and to code callbacks. When an event's object
 * parameter is a GameObject, each AnimNotify on that object handles Target, and then every
 * callback registered through Listen for that notifier's type runs. Listen and Unlisten manage the
 * callback lists, keyed by notifier type.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class AnimEventListener : MonoBehaviour
{
  public GameObject Target;

  private Dictionary<Type, List<Action>> m_listeners = new Dictionary<Type, List<Action>>();

  /// <summary>
  /// A second event function name that animation clips can call; it forwards the event unchanged.
  /// </summary>
  void NewEvent(AnimationEvent animEvent)
  {
    OnAnimEvent(animEvent);
  }

  void OnAnimEvent(AnimationEvent animEvent)
  {
    // Events without a GameObject parameter are ignored.
    var eventObject = animEvent.objectReferenceParameter as GameObject;
    if (eventObject != null)
    {
      var animNotifiers = eventObject.GetComponents<AnimNotify>();
      foreach (var notifier in animNotifiers)
      {
        if (notifier != null)
        {
          notifier.Handle(Target);

          // Matches the concrete runtime type, so callbacks registered for a base type do not fire
          // for a subclass notifier.
          if (m_listeners.ContainsKey(notifier.GetType()))
          {
            // duplicate list in case the callback triggers an Unlisten, we don't want to iteraet the list while we're removing
            var listeners = new List<Action>(m_listeners[notifier.GetType()]);
            foreach (var listener in listeners)
            {
              if (listener != null)
              {
                listener();
              }
            }
          }
        }
      }
    }
  }

  public void Unlisten<T>(Action callback) where T : IAnimNotify
  {
    List<Action> actions;
    if (m_listeners.TryGetValue(typeof(T), out actions))
    {
      // List.Remove drops only the first matching entry, so a callback added twice needs two
      // Unlisten calls.
      actions.Remove(callback);
    }
  }

  public void Listen<T>(Action callback) where T : IAnimNotify
  {
    // Null callbacks are never stored.
    if (callback == null)
    {
      return;
    }

    List<Action> actions;
    if (!m_listeners.TryGetValue(typeof(T), out actions))
    {
      // Duplicates are not checked, so a callback added twice runs twice per event.
      m_listeners.Add(typeof(T), new List<Action>());
    }

    actions = m_listeners[typeof(T)];
    actions.Add(callback);
  }
}
