/*
 * Sticks this object into something it hits point-first. On a non-Toast collision that is nearly
 * opposite its forward axis and fast enough, it adds a breakable FixedJoint to the hit rigidbody.
 * _stabbed blocks further joints until OnJointBreak clears it.
 */
using UnityEngine;

public class Stabber : MonoBehaviour
{
    [SerializeField]
    private float _velocityRequired;

    [SerializeField]
    private Rigidbody _objectRigidbody;

    private bool _stabbed;

    [SerializeField]
    private float _jointBreakForce;

    [SerializeField]
    private float _stabAngleRange;

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer != LayerMask.NameToLayer("Toast"))
        {
            // A dot of -1 means forward is exactly opposite the contact normal.
            // _stabAngleRange/360 widens the accepted band; for example, 36 accepts -1 to -0.9.
            float stabAngle = Vector3.Dot(_objectRigidbody.transform.forward, collision.contacts[0].normal);

            if (stabAngle >= -1 && stabAngle <= -1 + _stabAngleRange / 360)
            {
                if (collision.relativeVelocity.magnitude >= _velocityRequired && !_stabbed)
                {
                    var joint = transform.AddComponent<FixedJoint>();
                    // If the hit object has no rigidbody, the joint stays unconnected, which fixes
                    // this object to the world.
                    if (collision.gameObject.GetComponent<Rigidbody>() != null)
                    {
                        joint.connectedBody = collision.gameObject.GetComponent<Rigidbody>();
                    }
                    joint.breakForce = _jointBreakForce;
                    _stabbed = true;
                }
            }
        }
    }

    void OnJointBreak(float breakForce)
    {
        _stabbed = false;
    }

	void Start ()
	{
	}

	void Update ()
	{
	}
}
