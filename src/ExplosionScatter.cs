/*
 * Makes every child rigidbody dynamic and pushes it away from each explosion point, using the
 * inspector force and range.
 */
using UnityEngine;

public class ExplosionScatter : MonoBehaviour {
    [SerializeField] private float _explosionFoce;
    [SerializeField] private float _explosionRange;
    [SerializeField] private Transform[] _explosionPoint;

    Rigidbody[] rb;

    [ExposedMethod("DoExplosionScatter")]
    public string doExplosionScatter = "Scatter";

    void Start()
    {
        // Collected once at Start, so rigidbodies added later are not scattered.
        rb = GetComponentsInChildren<Rigidbody>();
    }

    void DoExplosionScatter()
    {
        // Forces from several points add up, so each body gets one push per point.
        foreach (Transform epoint in _explosionPoint)
            foreach (Rigidbody r in rb)
            {
                    r.isKinematic = false;
                    r.AddExplosionForce(_explosionFoce, epoint.position, _explosionRange);
            }

    }

}
