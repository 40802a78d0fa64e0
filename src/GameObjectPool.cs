/*
 * Pools game objects in three serialised lists: every instance indexed by id, the spawned ones,
 * and the free ones. Spawn takes the most recently freed instance, sets its pose, runs the
 * optional constructor while it is still inactive, then activates it. DeSpawn deactivates the
 * instance, resets its local pose and moves it back to the free list. Capacity caps how many
 * instances may be spawned at once.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

[Serializable]
public class GameObjectPool : MonoBehaviour, IGameObjectPool
{
    public GameObject Prefab;  
    public GameObject ContainerGo;
    public int Capacity;
  
    /// <summary>
    /// SerializeField lets Unity save these private lists with the scene or prefab, while
    /// HideInInspector keeps them out of the inspector.
    /// </summary>
    [HideInInspector] 
    [SerializeField]
    private List<GameObject> m_allocatedInstances = new List<GameObject>();
    
    [HideInInspector] 
    [SerializeField]
    private List<GameObject> m_unallocatedInstances = new List<GameObject>();
    
    [HideInInspector] 
    [SerializeField]
    private List<GameObject> m_allInstances = new List<GameObject>();

    #region Properties
	public int AllocatedCount { get { return m_allocatedInstances.Count; } }
	public GameObject this[int id] { get { return Retrieve( id ); } }

    public string PrefabName { get { return Prefab.name; } }

    #endregion

    #region Public Methods
    // Get a reference to the instance by it's id
	public GameObject Retrieve( int id )
	{
		return m_allInstances[id];
	}

    //Spawn an existing instance
    public GameObject SpawnInstance( int id, [Optional]Vector3 position, [Optional]Quaternion rotation, Action<GameObject> constructor = null)
    {
        // Already created
		GameObject instance = Retrieve( id );
		if( m_unallocatedInstances.Remove( instance ) )
		{
			m_allocatedInstances.Add( instance );
		}
		instance.transform.position = position;
        instance.transform.rotation = rotation;

		if( constructor != null )
		{
            constructor(instance);
		}

        instance.SetActive(true);
        
		return instance;
	}

    //Spawn a typed component
    public T Spawn<T>([Optional]Vector3 position, [Optional]Quaternion rotation, Action<GameObject> constructor = null) where T : Component
    {
        GameObject instance = Spawn(position, rotation, constructor);
        return instance != null ? instance.GetComponent<T>() : null;
    }

    public GameObject Spawn([Optional]Vector3 position, [Optional]Quaternion rotation, Action<GameObject> constructor = null)
    {
        GameObject instance = Retrieve();
        if (instance == null)
        {
            return null;
        }
        instance.transform.position = position;
        instance.transform.rotation = rotation;
       
        if (constructor != null)
        {
            constructor(instance);
        }

        instance.SetActive(true);
        return instance;
    }

    public void DeSpawn(GameObject instance)
    {
        // A null instance is ignored instead of reaching Recycle.
        if ( instance == null ) { return; }

        
        instance.SetActive(false);
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localRotation = Quaternion.identity;
        Recycle(instance);
    }

    public void Clear()
    {
        if (m_allocatedInstances.Count > 0)
        {
            // Iterates over a copy, because DeSpawn removes entries from the spawned list during
            // the loop.
            List<GameObject> temp = new List<GameObject>(m_allocatedInstances);

            foreach (GameObject instance in temp)
            {
                DeSpawn(instance);
            }
        }
    }

    private GameObject Retrieve()
    {
        // When Capacity instances are spawned, this returns null without logging; for example,
        // with Capacity 10 and 10 spawned. An empty free list below that cap logs an error, then
        // also returns null.
        if (m_allocatedInstances.Count == Capacity)
        {
            return null; // We are all allocated already
        }

        if (m_unallocatedInstances.Count == 0)
        {
            Debug.LogError("All instances allocated.");
            return null;
        }

        // Taking from the end keeps RemoveAt cheap and makes reuse last-in, first-out.
        int lastElement = m_unallocatedInstances.Count - 1;
        GameObject instance = m_unallocatedInstances[lastElement];

        // A destroyed entry at the end compares equal to null; it is returned and dropped from the
        // free list.
        m_unallocatedInstances.RemoveAt( lastElement );
        if (instance != null)
        {
            m_allocatedInstances.Add( instance );
        }

        return instance;
	}

    /// <summary>
    /// Throws for objects that were not created in this pool. Despawning the same instance twice
    /// adds it to the free list twice.
    /// </summary>
    private void Recycle(GameObject instance)
    {
        if ( m_allInstances.Contains(instance) == false )
        {
            throw new Exception( "Instance was not allocated from this pool." );
        }

		m_allocatedInstances.Remove( instance );
		m_unallocatedInstances.Add( instance );
	}
    #endregion
}
