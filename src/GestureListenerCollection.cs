/*
 * A mutable list of gesture listeners exposed through ICollection, with every member passing
 * straight to an inner List.
 */
using System;
using System.Collections;
using System.Collections.Generic;


public class GestureListenerCollection : IEnumerable, ICollection<IGestureListener>, IEnumerable<IGestureListener> {
  private List<IGestureListener> m_listeners = new List<IGestureListener>();
  
  System.Collections.IEnumerator IEnumerable.GetEnumerator() {
    return GetEnumerator();
  }
  
  /// <summary>
  /// Adds each argument in order, with no check for null or duplicates.
  /// </summary>
  public void Add(params IGestureListener[] items) {
    foreach(IGestureListener listener in items) {
      m_listeners.Add(listener);
    }
  }
  
  public void Add(IGestureListener item) {
    m_listeners.Add(item);
  }
  
  public void Clear() {
    m_listeners.Clear();
  }
  
  public bool Contains(IGestureListener item) {
    return m_listeners.Contains(item);
  }
  
  public void CopyTo(IGestureListener[] array, int arrayIndex) {
    m_listeners.CopyTo(array, arrayIndex);
  }
  
  /// <summary>
  /// Removes only the first matching entry and returns false when none is found.
  /// </summary>
  public bool Remove(IGestureListener item) {
    return m_listeners.Remove(item);
  }
  
  public int Count {
    get { return m_listeners.Count; }
  }
  
  public bool IsReadOnly { 
    get { return false; }
  }
  
  public IEnumerator<IGestureListener> GetEnumerator() {
    // Changing the collection while enumerating makes the List enumerator throw on its next move.
    return m_listeners.GetEnumerator();
  }
}
