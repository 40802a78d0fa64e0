using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Engine
{
  /// <summary>
  /// A stack of blended objects: each pushed entry blends in over the ones below it by its factor's weight.
  /// An entry pushed as covering drops the entries below it once its weight is complete (a camera that has
  /// fully blended in hides the ones before it); an object may stand in the stack more than once.
  /// </summary>
  public class BlendStack<T> : IEnumerable<T>
  {
    public class Entry
    {
      public T ActualObject;
      public IBlendFactor Factor;
      public bool Covers;
    }

    private readonly List<Entry> m_entries = new List<Entry>();

    public int Count
    {
      get { return m_entries.Count; }
    }

    public T this[int index]
    {
      get { return m_entries[index].ActualObject; }
    }

    public void Push( T item, IBlendFactor factor, bool covers )
    {
      m_entries.Add( new Entry { ActualObject = item, Factor = factor, Covers = covers } );
    }

    public Entry Top()
    {
      return m_entries.Count > 0 ? m_entries[m_entries.Count - 1] : null;
    }

    public void Clear()
    {
      m_entries.Clear();
    }

    public void Update()
    {
      foreach( var entry in m_entries )
        entry.Factor.Update( Time.deltaTime );

      for( int i = m_entries.Count - 1; i > 0; i-- )
      {
        if( m_entries[i].Covers && m_entries[i].Factor.BlendWeight >= 1f )
        {
          m_entries.RemoveRange( 0, i );
          break;
        }
      }
    }

    /// <summary>
    /// The share of the final blend that item has: its weight times what the entries above it leave (for an
    /// object in the stack more than once, that of its top entry).
    /// </summary>
    public float GetContribution( T item )
    {
      float remaining = 1f;
      for( int i = m_entries.Count - 1; i >= 0; i-- )
      {
        float weight = i == 0 ? 1f : Mathf.Clamp01( m_entries[i].Factor.BlendWeight );
        if( Same( m_entries[i].ActualObject, item ) )
          return remaining * weight;
        remaining *= 1f - weight;
      }
      return 0f;
    }

    private static bool Same( T a, T b )
    {
      return EqualityComparer<T>.Default.Equals( a, b );
    }

    public IEnumerator<T> GetEnumerator()
    {
      foreach( var entry in m_entries )
        yield return entry.ActualObject;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
  }
}
