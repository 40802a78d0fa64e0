/*
 * Moves this object toward Target plus TargetOffset every frame, in edit mode too, smoothing each
 * axis separately.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class FollowTransform : MonoBehaviour
{
    public Transform Target;
    public Vector3 AxisSmoothing = Vector3.zero;
    public Vector3 TargetOffset = Vector3.zero;

    private void Update()
    {
        if (Target != null)
        {
            // t is deltaTime times that axis's smoothing, so at 60 fps a smoothing of 6 covers
            // about 10% of the remaining gap per frame. A smoothing of zero freezes the axis, and
            // any value that makes t reach 1 snaps straight to the target.
            float x = Mathf.Lerp(transform.position.x, Target.position.x + TargetOffset.x, Time.deltaTime * AxisSmoothing.x);
            float y = Mathf.Lerp(transform.position.y, Target.position.y + TargetOffset.y, Time.deltaTime * AxisSmoothing.y);
            float z = Mathf.Lerp(transform.position.z, Target.position.z + TargetOffset.z, Time.deltaTime * AxisSmoothing.z);
            transform.position = new Vector3(x, y, z);
        }
    }
}
