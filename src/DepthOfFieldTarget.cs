using UnityEngine;

/// <summary>
/// The point the camera's depth of field focuses on: follows its Target each frame.
/// </summary>
public class DepthOfFieldTarget : MonoBehaviour
{
    public Transform Target;

    private void LateUpdate()
    {
        if (Target != null)
        {
            transform.position = Target.position;
        }
    }
}
