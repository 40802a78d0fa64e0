using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Provides an object pool of the specified type.
/// </summary>
[Serializable]
public class ObjectPool<T> : UnityEngine.Object
{
    /// <summary>
    /// The count of entries currently in this pool.
    /// </summary>
    public int Count;

    /// <summary>
    /// The maximum number of entries in this pool that can be allocated at once.
    /// </summary>
    public int Capacity;

    /// <summary>
    /// The list of instances retrieved from this pool.
    /// </summary>
    [SerializeField]
	private List<T> m_allocatedInstances = new List<T>();

    /// <summary>
    /// The collection of pooled instances.
    /// </summary>
    [SerializeField]
	private Stack<T> m_unallocatedInstances = new Stack<T>();

    /// <summary>
    /// Returns an unallocated instance from the pool.
    /// </summary>
    /// <returns></returns>
	public T Retrieve()
    {
		if (this.m_unallocatedInstances.Count == 0)
		{
			return default(T);
		}

		var instance = m_unallocatedInstances.Pop();

        m_allocatedInstances.Add(instance);

		return instance;
	}

    /// <summary>
    /// Recycles a specific instance back to the pool.
    /// </summary>
    /// <param name="instance">The instance to recycle.</param>
    public void Recycle(T instance)
    {
        if (!this.m_allocatedInstances.Contains(instance))
        {
            throw new Exception("Instance was not allocated from this pool.");
        }

        this.m_allocatedInstances.Remove(instance);
        this.m_unallocatedInstances.Push(instance);
    }

    /// <summary>
    /// Appends instances to the pool.
    /// </summary>
    /// <param name="instances">The instances to add to the pool.</param>
    public void Append(params T[] instances)
    {
        foreach(var instance in instances)
        {
            this.m_unallocatedInstances.Push(instance);
        }
    }

    /// <summary>
    /// Clears the pool.
    /// </summary>
    public void Clear()
    {
        m_unallocatedInstances = new Stack<T>();
    }
}
