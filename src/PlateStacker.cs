/*
 * Stacks this object's child plates in child order into a column with uniform colliders, and
 * leaves WakeEarly only on the last, highest plate.
 */
using UnityEngine;
using System.Collections;

public class PlateStacker : MonoBehaviour 
{
    [ExposedMethod("Stack")]
    public string exploded = "Stack";

    public void Stack()
    {
        var i = 0;
        Transform last = null;
        foreach ( Transform t in transform )
        {
            PositionPlate( t, i++ );
            DestroyImmediate( t.GetComponent<WakeEarly>() );
            last = t;
        }
        if ( last != null ) last.AddComponent<WakeEarly>();
    }

    static void PositionPlate( Transform t, int idx )
    {
        var col = t.GetComponent<BoxCollider>();
        // All child colliders are disabled first, so only the plate's own BoxCollider, re-enabled
        // below, stays active.
        foreach ( var c in t.GetComponentsInChildren<Collider>() )
            c.enabled = false;
        col.enabled = true;
        col.size = new Vector3( 2.637674f, 0.3380843f, 2.637674f );
        col.center = Vector3.zero;
        // Each plate rises by exactly the collider height, so the collider faces touch; index 2
        // sits at about 0.676.
        t.localPosition = new Vector3( 0, 0.3380843f * idx, 0 );
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }
}
