using UnityEngine;

/// <summary>
/// Represents a marker for a loaded venue.
/// </summary>
[RequireComponent(typeof(PhysicsService))]
public class Venue : Scene
{
    private PhysicsService m_physics;

    private void Awake()
    {
        gameObject.EnsureComponent(ref m_physics);
    }
}
