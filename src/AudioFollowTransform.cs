/*
 * Copies a target transform's world position onto the host object every frame.
 */
using UnityEngine;


/// <summary>
/// Component to force the position of a parent game object to match the position of another transform.
/// </summary>
public class AudioFollowTransform : MonoBehaviour
{
    private Transform _target;

    protected void Update()
    {
        // Once the target is destroyed, Unity's null check is true and only this component is
        // removed, so the object stays where it last was.
        if (_target == null)
        {
            Destroy(this);
        }
        else
        {
            transform.position = _target.position;
        }
    }

    /// <summary>
    /// With a null target no component is added; a warning is logged instead.
    /// </summary>
    public static void Create(GameObject parent, Transform target)
    {
        if (target != null)
        {
            AudioFollowTransform comp = parent.AddComponent<AudioFollowTransform>();
            comp._target = target;
        }
        else
        {
            Debug.LogWarning("Creating AudioFollowTransform with a null target");
        }
    }
}
