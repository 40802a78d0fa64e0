/*
 * Test behaviour that moves Base so that its Child lands on Target's position and rotation, either
 * once through Run or every frame while AutoApdate is set.
 */
using ZenriVik;
using UnityEngine;

public class TestAlign : MonoBehaviour 
{
    public Transform Base;
    public Transform Child;

    public Transform Target;

    public Vector3 OrientationOffset;

    public bool AutoApdate = false;

    [ExposedMethod("Run")]
    public string d_run = "Run";

    private void Run()
    {
        Base.AlignPositionByChild(Child, Target.position, Target.rotation);
    }

    // Update is called once per frame
    private void Update () 
    {
        if ( AutoApdate && Base != null && Child != null && Target != null  )
        {
            // The per-frame path also applies OrientationOffset as Euler angles to the target
            // rotation, which Run leaves out.
            Base.AlignPositionByChild(Child, Target.position, Target.rotation * Quaternion.Euler(OrientationOffset));
        }
    }
}
