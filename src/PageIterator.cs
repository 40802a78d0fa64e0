/*
 * Moves a window of fixed width over rank indices. Max is always Min plus the page capacity, and
 * Min never falls below the start index when set through Min, Mid or MovePrevious.
 */
using System;

public class PageIterator
{
    int m_pageCapacity;
    int m_lowestIndex;
    Range<int> m_range;

    public PageIterator(int pageCapacity, int startIndex = 0)
    {
        m_lowestIndex = startIndex;
        m_pageCapacity = pageCapacity;
        m_range = new Range<int>(m_lowestIndex, m_lowestIndex + pageCapacity);
    }

    public int Min
    {
        set
        {
            m_range.Min = System.Math.Max(m_lowestIndex, value);
            // Max is recalculated from Min, so the window keeps its width. For example, with
            // capacity 10, setting Min to 0 and a lowest index of 1 gives 1..11.
            m_range.Max = m_range.Min + m_pageCapacity;
        }
    }

    public int Max
    {
        set
        {
            // This setter does not clamp against the lowest index, so Min can go below it.
            m_range.Max = value;
            m_range.Min = m_range.Max - m_pageCapacity;
        }
    }

    public int Mid
    {
        set
        {
            // Integer division is used: with capacity 10, a value of 37 sets Min to 32.
            Min = (value - m_pageCapacity / 2);
        }
    }

    public Range<int> Current
    {
        get
        {
            return m_range;
        }
    }

    public void MovePrevious()
    {
        m_range.Min -= m_pageCapacity;
        m_range.Min = System.Math.Max(m_lowestIndex, m_range.Min);
        m_range.Max = m_range.Min + m_pageCapacity;
    }

    /// <summary>
    /// There is no upper bound; the window can move past the last existing rank.
    /// </summary>
    public void MoveNext()
    {
        m_range.Min += m_pageCapacity;
        m_range.Max = m_range.Min + m_pageCapacity;
    }
}
