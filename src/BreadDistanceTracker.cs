/*
 * Sums the straight-line distance the transform moves each frame into a running total; Teleport
 * moves the reference point so a jump is not counted as travel.
 */
using UnityEngine;

public class BreadDistanceTracker : MonoBehaviour
{
    private float m_distance;
    private Vector3 m_previousPosition;

    public float Distance
    {
        get
        {
            return m_distance;
        }
    }

    public void Teleport(Vector3 newPosition)
    {
        m_previousPosition = newPosition;
    }

    void Awake()
    {
        m_previousPosition = transform.position;
    }

    void Update()
    {
        // Summing per frame measures path length, not net displacement.
        m_distance += Vector3.Distance(transform.position, m_previousPosition);
        m_previousPosition = transform.position;
    }
}
