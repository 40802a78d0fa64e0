using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Provides an object pool for managing instances of multiple prefabs
/// from one or more instances of MultiGameObjectPool.
/// </summary>
public class MultiGameObjectPool : MonoBehaviour, IGameObjectPool
{
    /// <summary>
    /// The prefabs whose instances are managed by this pool.
    /// </summary>
    public List<GameObject> Prefabs;

    /// <summary>
    /// The GameObject that owns this pool.
    /// </summary>
    public GameObject ContainerGo;
    
    /// <summary>
    /// The maximum number of entries in this pool that can be allocated at once.
    /// </summary>
    public int Capacity;

    /// <summary>
    /// The list of instances retrieved from this pool.
    /// </summary>    
    [HideInInspector]
    [SerializeField]
	private List<GameObject> m_allocatedInstances = new List<GameObject>();

    /// <summary>
    /// The list of instances available for checkout from this pool.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private List<GameObject> m_unallocatedInstances = new List<GameObject>();

    /// <summary>
    /// The list of all instances managed by this pool, allocated and not.  
    /// </summary>
    [HideInInspector]
    [SerializeField]
    private List<GameObject> m_allInstances = new List<GameObject>();

    /// <summary>
    /// The number of instances allocated from this pool.
    /// </summary>
    public int AllocatedCount
    {
        get
        {
            return m_allocatedInstances.Count;
        }
    }

    /// <summary>
    /// Retrieves a prefab by instance ID.
    /// </summary>
    /// <param name="id">The ID of the prefab.</param>
    /// <returns>The GameObject instance associated with <paramref name="id"/></returns>
    public GameObject this[int id]
    {
        get
        {
            return Retrieve(id);
        }
    }
    
    /// <summary>
    /// Retrieves the specified instance.
    /// </summary>
    /// <param name="id">The instance ID.</param>
    /// <returns>The instance of the specified ID.</returns>
    public GameObject Retrieve(int id)
    {
        return m_allInstances[id];
    }

    /// <summary>
    /// Spawns the specified instance.
    /// </summary>
    /// <param name="id">The ID of the instance to spawn.</param>
    /// <param name="position">The position of the instance after being spawned.</param>
    /// <param name="rotation">The rotation of the instance after being spawned.</param>
    /// <param name="constructor">An optional method to perform additional construction on the new instance.</param>
    /// <returns>The spawned GameObject.</returns>
    public GameObject SpawnInstance(int id, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion), Action<GameObject> constructor = null)
    {
        var prefab = Retrieve(id);
        prefab.transform.position = position;
        prefab.transform.rotation = rotation;

        if (constructor != null)
        {
            constructor(prefab);
        }

        prefab.SetActive(true);
        
        return prefab;
    }

    /// <summary>
    /// Spawns the specified instance.
    /// </summary>
    /// <typeparam name="T">The type of spawned instance.</typeparam>
    /// <param name="position">The position of the instance after being spawned.</param>
    /// <param name="rotation">The rotation of the instance after being spawned.</param>
    /// <param name="constructor">An optional method to perform additional construction on the new instance.</param>
    /// <returns>The spawned GameObject.</returns>
    public T Spawn<T>(Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion), Action<GameObject> constructor = null) where T : Component
    {
        var instance = Spawn(position, rotation, constructor);

        if (instance == null)
        {
            throw new Exception("Failed to spawn instance.");
        }

        return instance.GetComponent<T>();
    }

    /// <summary>
    /// Spawns the specified instance.
    /// </summary>
    /// <param name="position">The position of the instance after being spawned.</param>
    /// <param name="rotation">The rotation of the instance after being spawned.</param>
    /// <param name="constructor">An optional method to perform additional construction on the new instance.</param>
    /// <returns>The spawned GameObject.</returns>
	public GameObject Spawn(Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion), Action<GameObject> constructor = null)
    {
        // Dequeue an instance from the pool...
        var instance = Retrieve();
        if (instance != null)
        {
            // Set the position of the instance to the specified position.
            instance.transform.position = position;
            instance.transform.rotation = rotation;

            // Call any additional initialization logic on the GameObject.
            if (constructor != null)
            {
                constructor(instance);
            }
            
            instance.SetActive(true);

            return instance;

		}
		else
		{
			// Allocation failure.
            return null;
		}
	}

    /// <summary>
    /// Despawns an instance of the specified component.
    /// </summary>
    /// <param name="componentOfInstance">The instance's component.</param>
    public void DeSpawn(Component componentOfInstance)
    {
        if (componentOfInstance != null)
        {
            DeSpawn(componentOfInstance.gameObject);
        }
    }
    
    /// <summary>
    /// Despawns the specified instance.
    /// </summary>
    /// <param name="instance">The instance to despawn.</param>
    public void DeSpawn(GameObject instance)
    {
        // Fail safe...
        if (instance == null)
        {
            return;
        }
        
        instance.SetActive(false);
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localRotation = Quaternion.identity;

        Recycle(instance);
    }

    /// <summary>
    /// Clears the items contained within the pool.
    /// </summary>
    public void Clear()
    {
        if (m_allocatedInstances.Count > 0)
        {
            // Iterate through all the allocated instances and recycle them back to the pool...
            var instances = new List<GameObject>(this.m_allocatedInstances);
            foreach (var instance in instances)
            {
                DeSpawn(instance);
            }
        }
    }

    /// <summary>
    /// Returns an unallocated instance from the pool.
    /// </summary>
    /// <returns></returns>
	private GameObject Retrieve()
    {
        // Are there objects in the pool?
        if (this.m_allocatedInstances.Count == Capacity)
        {
            // All objects allocated...
            return null;
        }

        // Are there any unallocated objects left?
        if (this.m_unallocatedInstances.Count == 0)
        {
            // We've reached capacity...
            Debug.LogError("All instances allocated.");
            return null;
        }

        int unallocatedInstanceId = UnityEngine.Random.Range(0, m_unallocatedInstances.Count);

        // Pop an object from the pool.
        GameObject instance = m_unallocatedInstances[unallocatedInstanceId];
        
        // Return the instance...
        if (instance != null)
        {
            // Transfer the instance to the allocated list...
            this.m_allocatedInstances.Add(instance);
            m_unallocatedInstances.RemoveAt(unallocatedInstanceId);
        }

        return instance;
	}

    /// <summary>
    /// Recycles the specified object instances to the pools available stores.
    /// </summary>
    /// <param name="instance">The instance to recycle.</param>
    private void Recycle(GameObject instance)
    {
        if (!this.m_allInstances.Contains(instance))
        {
            throw new Exception("Instance was not allocated from this pool.");
        }

        instance.transform.parent = this.transform;

        this.m_allocatedInstances.Remove(instance);
        this.m_unallocatedInstances.Add(instance);
    }
}
