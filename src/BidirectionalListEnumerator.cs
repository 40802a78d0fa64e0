/*
 * Steps forward and backward through a list, optionally wrapping around at either end. The index
 * starts at -1, before the first element, and Reset returns it there. MoveNext and MovePrev report
 * whether they moved, and TypedCurrent reads the element at the current index.
 */
using System.Collections;
using System.Collections.Generic;
using System;

public class BidirectionalListEnumerator<T> : IEnumerator
{
    private List<T> m_list = null;
    private int m_index = -1;
    private bool m_wrap = false;

    public BidirectionalListEnumerator(List<T> list, bool wrap = false)
    {
        m_index = -1;
        if(list == null)
            throw new ArgumentNullException();

        m_wrap = wrap;
        m_list = list;
        ((IEnumerator)this).Reset();
    }

    public T TypedCurrent
    {
        get
        {
            // This throws while the index is still -1 after construction or Reset, and also when
            // the list has shrunk below the stored index.
            if(m_index < 0 || m_index >= m_list.Count)
                throw new NullReferenceException();
            return m_list[m_index];
        }
    }

    public object Current
    {
        get { return TypedCurrent; }
    }

    public bool MoveNext()
    {
        if(m_wrap)
        {
            m_index++;
            // With wrap on, stepping past the end returns to the start. For example, with Count 3
            // the index goes from 2 to 3, which is reset to 0.
            if(m_index > m_list.Count-1)
            {
                m_index = 0;
            }
            return true;
        }
        else
        {
            // Without wrap, the index stops at the last element. For example, with Count 3 and
            // index 2, MoveNext returns false and leaves the index at 2.
            if(m_index < m_list.Count-1)
            {
                m_index++;
                return true;
            }
        }
        return false;
    }

    public bool MovePrev()
    {
        if(m_wrap)
        {
            m_index--;
            // From -1 or 0 with wrap on, the index jumps to the last element. Without wrap,
            // MovePrev at index 0 or -1 returns false.
            if(m_index < 0)
            {
                m_index = m_list.Count-1;
            }
            return true;
        }
        else
        {
            if(m_index > 0)
            {
                m_index--;
                return true;
            }
        }
        return false;
    }

    public void Reset()
    {
        m_index = -1;
    }
}
