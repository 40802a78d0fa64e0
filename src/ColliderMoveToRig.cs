/*
 * On Start, reparents each child that has AlignTransform under that component's TargetTM, then
 * disables the component.
 */
using UnityEngine;

public class ColliderMoveToRig : MonoBehaviour
{
    void Start()
    {
        AlignTransform[] colliders = GetComponentsInChildren<AlignTransform>();
        foreach (AlignTransform col in colliders)
        {
            col.transform.parent = col.TargetTM;
            col.enabled = false;
        }
    }
}
