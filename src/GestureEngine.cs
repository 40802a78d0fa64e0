using System.Collections.Generic;

/// <summary>
/// The Gesture static class - this is a static class that 
/// serves as a tracker for all Gestures 
/// and handles the event registration/calling of those Gestures
/// </summary>
public static class GestureEngine
{
    // A list of all the currently registered GestureListeners
    private static List<IGestureListener> m_listeners = new List<IGestureListener>();

    /// <summary>
    /// Adds a GestureListener to the register of Gestures
    /// </summary>
    /// <param name="listener"></param>
    public static void Add(IGestureListener listener)
    {
        m_listeners.Add(listener);
    }

    /// <summary>
    /// Removes a GestureListener from the Gesture register
    /// </summary>
    /// <param name="listener"></param>
    public static void Remove(IGestureListener listener)
    {
        m_listeners.Remove(listener);
    }

    /// <summary>
    /// Poll all active Gesture Listeners until they are either
    /// removed or ran to completion, this has to be called
    /// externaly either via Monobehaviour or Custom Update function
    /// </summary>
    public static void Update()
    {
        m_listeners.ForEach((IGestureListener listener) => listener.Update());
    }
}
