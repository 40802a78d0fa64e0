/*
 * Forwards spawn requests to the entities of the current level of LTGame.Instance.
 */
using System;
using UnityEngine;
using ZenriVik;

public class SpawnerService : IService, IGameService, ISpawner
{
    public GameObject Spawn(UnityEngine.Object prefab, Vector3 position, Quaternion rotation)
    {
        var _level = LTGame.Instance;
        // Before a level exists, this untyped overload returns null, while the generic overload
        // throws.
        if (!_level || !_level.CurrentLevel)
            return null;

        return _level.CurrentLevel.Entities.Spawn(prefab, position, rotation);
    }

    public T Spawn<T>(UnityEngine.Object prefab, Vector3 position, Quaternion rotation) where T : Component
    {
        var _level = LTGame.Instance;

        if (!_level || !_level.CurrentLevel)
            throw new System.Exception("Cannot spawn until level has loaded.");

        
        return _level.CurrentLevel.Entities.Spawn<T>(prefab, position, rotation);
    }
}
