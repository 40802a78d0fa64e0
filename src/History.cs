/*
 * Keeps a bounded list with the most recent entry first. Store inserts at the front and drops the
 * oldest entry once the count exceeds capacity. Retrieve(n) returns the nth most recent entry,
 * where 1 is the newest.
 */
using System;
using System.Collections.Generic;

public class History<T>
{
	private List<T> m_entries = new List<T>();

	private int m_capacity = 1;


	public History(int capacity)
	{
		m_capacity = capacity;
		
		// A negative capacity makes this throw; with capacity 0 every stored entry is removed at
		// once.
		m_entries.Capacity = capacity;
	}


	public List<T> Entries
	{
		get { return m_entries; }
	}


	public void Store(T entry)
	{
		m_entries.Insert(0, entry);
		
		// With capacity 3 holding [c, b, a], Store(d) gives [d, c, b, a] and then drops a.
		if (m_entries.Count > m_capacity)
		{
			m_entries.RemoveAt(m_entries.Count-1);
		}
	}


	public T Retrieve(int iterations)
	{
		// Out-of-range requests return default(T), which cannot be told apart from a stored
		// default value.
		if (iterations <= 0 || iterations > m_entries.Count)
		{
			return default(T);
		}

		return m_entries[MathExtensions.Clamp(iterations, 1, Math.Min(m_capacity, m_entries.Count)) - 1];
	}

	
	public int Count
	{
		get { return m_entries.Count; }
	}


	public bool Contains(T entity)
	{
		return m_entries.Contains(entity);
	}


	public void Clear()
	{
		m_entries.Clear();
	}
}
