/*
 * On trigger entry, pushes any collider that has a rigidbody along the blade's forward-plus-up
 * diagonal.
 */
using UnityEngine;

public class ChainsawBlade : MonoBehaviour
{
    [SerializeField] private float _chainsawForce = 10;

    private Transform t;

    private void Start()
    {
        t = transform;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.attachedRigidbody != null)
        {
            // Dividing by mass gives every body the same acceleration: force 10 on mass 2 applies
            // 5.
            Vector3 force = (t.forward + t.up).normalized * _chainsawForce * (1/other.attachedRigidbody.mass);
            other.attachedRigidbody.AddForce(force);
        }
    }
}
