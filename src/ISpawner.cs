/*
 * Spawns entities (instances of a prefab) into the current level.
 */
using UnityEngine;

public interface ISpawner
{
    GameObject Spawn(Object prefab, Vector3 position, Quaternion rotation);
    T Spawn<T>(Object prefab, Vector3 position, Quaternion rotation) where T : Component;
}
