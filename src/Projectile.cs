/*
 * Launches itself along its forward axis at _speed on Start and is destroyed on its first
 * collision or after _lifetime seconds, whichever comes first.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    [SerializeField]
    private float _damageValue;

    [SerializeField]
    private float _speed;

    [SerializeField]
    private float _lifetime = 3f;

    private void Start()
    {
        GetComponent<Rigidbody>().velocity = transform.forward * _speed;
        Destroy(gameObject, _lifetime);
    }

    private void OnCollisionEnter(Collision collision)
    {
        Destroy(gameObject);
    }

}
