/*
 * A pool of GameObject instances that a pooled instance goes back to (PooledObject.Recycle).
 */
using UnityEngine;

public interface IGameObjectPool
{
    void DeSpawn(GameObject instance);
}
