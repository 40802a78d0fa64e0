/*
 * Lets a pooled GameObject despawn itself through its Pool reference.
 */
using UnityEngine;

public class PooledObject : MonoBehaviour
{
    public IGameObjectPool Pool;
    public int Id;

    public void Recycle()
    {
        Pool.DeSpawn(this.gameObject);
    }
}
