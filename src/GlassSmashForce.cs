/*
 * On start, finds every child rigidbody once and pushes each one outward from a chosen transform's
 * position, scattering the glass shards.
 */
using UnityEngine;

public class GlassSmashForce : MonoBehaviour
{
    [SerializeField]
    Transform _forceXform;
    [SerializeField]
    float _force = 10f;
    Rigidbody[] shards;

    void Start()
    {
        shards = GetComponentsInChildren<Rigidbody>();

        foreach (Rigidbody shard in shards)
        {
            // The third argument is the explosion radius, so 500 reaches shards far from the
            // centre; the force weakens with each shard's distance from it.
            shard.AddExplosionForce(_force, _forceXform.position, 500);
        }
    }
}
