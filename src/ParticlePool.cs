/*
 * Exposes a serialized object pool and spread type. It spawns pooled objects at a given position,
 * using the pool prefab's own rotation and no parent.
 */
using UnityEngine;

public class ParticlePool : MonoBehaviour
{
    [SerializeField]
    private GameObjectPool _pool;

    [SerializeField]
    private Spread _spreadType;

    public GameObjectPool Pool { get { return _pool; } }

    public Spread SpreadType { get { return _spreadType; } }

    public GameObject SpawnParticle(Vector3 position)
    {
        return _pool.Spawn(position, _pool.Prefab.transform.rotation, null);
    }
}
