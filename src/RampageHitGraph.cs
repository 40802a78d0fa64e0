using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <description>
/// Data storage/wrapper for hit graph in Rampage mode. Confines
/// graph specific implementation in single place, providing
/// a massively simplified (singly-linked) tree.
/// </description>
/// <remarks>
/// Possible memory concern: fully connected hit graphs (all hits
/// are affected by single hitter) will cause a memory explosion.
/// </remarks>
public class RampageHitGraph : MonoBehaviour
{
    private Dictionary<Rigidbody, RampageHitLink> m_graph =
        new Dictionary<Rigidbody, RampageHitLink>();

    public IEnumerable<RampageHitLink> Children()
    {
        return m_graph.Values;
    }

    public void Add(RampageHitLink hitLink)
    {
        m_graph[hitLink.RigidBody] = hitLink;
    }

    /// <summary>
    /// Remove all links and clear the container.
    /// </summary>
    public void Clear()
    {
        foreach (var link in TraverseBreadthFirst().ToList())
        {
            link.Clear();
        }

        m_graph.Clear();
    }

    /// <summary>
    /// Traverses the entire graph looking for direct links
    /// to this hit container. Breadth-first algorithm
    /// </summary>
    public IEnumerable<RampageHitLink> TraverseBreadthFirst()
    {
        foreach (var pair in m_graph)
        {
            yield return pair.Value;
        }

        foreach (var pair in m_graph)
        {
            foreach (var child in pair.Value.TraverseBreadthFirst())
            {
                yield return child;
            }
        }
    }

    private int CountChildren()
    {
        int count = m_graph.Count;
        foreach (var pair in m_graph)
        {
            count += pair.Value.ChildCount;
        }
        return count;
    }
}
