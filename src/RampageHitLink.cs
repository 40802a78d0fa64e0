using System.Collections.Generic;
using UnityEngine;

/// <description>
/// Implements traversable hit link information for driving
/// Rampage mode scoring. Each link should represent a game
/// entity and make references to other entities it has
/// been hit by in a graph.
/// </description>
public class RampageHitLink : MonoBehaviour
{
    public RampageHitLink Hitter;

    private HashSet<RampageHitLink> m_graph = new HashSet<RampageHitLink>();

    public Rigidbody RigidBody
    {
        get { return GetComponent<Rigidbody>(); }
    }

    public int ChildCount
    {
        get
        {
            if (m_graph == null)
            {
                return 0;
            }

            int count = m_graph.Count;
            foreach (var child in m_graph)
            {
                if (child != null)
                {
                    count += child.ChildCount;
                }
            }
            return count;
        }
    }

    public IEnumerable<RampageHitLink> TraverseBreadthFirst()
    {
        foreach (var child in m_graph)
        {
            yield return child;
        }

        foreach (var child in m_graph)
        {
            foreach (var children in child.TraverseBreadthFirst())
            {
                yield return children;
            }
        }
    }

    public IEnumerable<RampageHitLink> TraverseDepthFirst()
    {
        foreach (var child in m_graph)
        {
            foreach (var children in child.TraverseDepthFirst())
            {
                yield return children;
            }

            yield return child;
        }
    }

    public void Clear()
    {
        // This operation must be safe in any child order.
        var links = new List<RampageHitLink>();
        foreach (var link in TraverseBreadthFirst())
        {
            links.Add(link);
        }

        foreach (var link in links)
        {
            link.Clear();
        }

        Destroy(this);
        m_graph.Clear();
    }

    public void Add(RampageHitLink entity)
    {
        // Ignore self hits? Might as well.
        if (entity != this)
        {
            m_graph.Add(entity);
        }
    }
}
