/*
 * Holds an ordered list of bindings that InputAction checks in turn; AddBinding appends every
 * given binding, and enumeration yields them in insertion order.
 */
using System.Collections;
using System.Collections.Generic;
using Engine.Input;

public class InputBindings : IEnumerable<InputBinding>
{
    private List<InputBinding> m_bindings = new List<InputBinding>();

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void AddBinding(params InputBinding[] bindings)
    {
        m_bindings.AddRange(bindings);
    }

    public IEnumerator<InputBinding> GetEnumerator()
    {
        return m_bindings.GetEnumerator();
    }
}
