/*
 * Groups gestures that must all trigger together for the binding to trigger.
 */
using System.Collections.Generic;
using Engine.Input;

public class InputBinding : System.Collections.Generic.IEnumerable<Engine.Input.InputGesture>
{
    private List<InputGesture> m_gestures = new List<InputGesture>();

    public InputBinding(params InputGesture[] gestures)
    {
        Bind(gestures);
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public System.Collections.Generic.IEnumerator<Engine.Input.InputGesture> GetEnumerator()
    {
        return m_gestures.GetEnumerator();
    }

    /// <summary>
    /// Stops at the first gesture that is not triggering. A binding with no gestures reports true,
    /// so an InputAction holding it would always trigger.
    /// </summary>
    public bool IsTriggering
    {
        get
        {
            foreach (InputGesture mapping in m_gestures)
            {
                if (!mapping.IsTriggering)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Appends, so gestures keep their order and duplicates are kept.
    /// </summary>
    public void Bind(params InputGesture[] gestures)
    {
        m_gestures.AddRange(gestures);
    }
}
