/*
 * Finds GameObjectPool entries by prefab name, ignoring case. Reset clears every entry.
 */
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class PrefabPoolCollection : MonoBehaviour
{
    public List<GameObjectPool> Entries = new List<GameObjectPool>();

    public GameObjectPool this[string prefabName]
    {
        get
        {
            // Returns the first entry whose PrefabName matches regardless of case, or null when
            // none does.
            return this.Entries.Find(x => string.Compare(x.PrefabName, prefabName, System.StringComparison.OrdinalIgnoreCase) == 0);
        }
    }

    public GameObjectPool this[GameObject prefab]
    {
        get
        {
            // Matching uses the object's name only, not the object itself.
            return this[prefab.name];
        }
    }

    public GameObjectPool this[Transform prefabTm]
    {
        get
        {
            return this[prefabTm.gameObject.name];
        }
    }

    public void Reset()
    {
        foreach (var entry in this.Entries)
        {
            entry.Clear();
        }
    }
}
