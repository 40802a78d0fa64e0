/*
 * Instantiates prefabs under a shared "Spawned Entities" parent, created on first use. Objects
 * registered through Add are destroyed with this component, but Spawn does not register them.
 */
using UnityEngine;
using System.Collections.Generic;

public class EntityPool : MonoBehaviour {
	List<GameObject> m_entities = new List<GameObject>();
	Transform _parent;

	public GameObject Spawn(Object prefab, Vector3 position, Quaternion rotation)
	{
		// The prefab must instantiate to a GameObject, or the cast throws.
		GameObject instance = (GameObject) Instantiate(prefab, position, rotation);
		if (_parent == null)
		{
			_parent = new GameObject("Spawned Entities").transform;
		}
		instance.transform.parent = _parent;
		return instance;
	}

	public T Spawn<T>(Object prefab, Vector3 position, Quaternion rotation) where T : Component
	{
		return Spawn(prefab, position, rotation).GetComponent<T>();
	}

	public void Add(GameObject instance)
	{
		m_entities.Add(instance);
	}

	public void Remove(GameObject instance)
	{
		m_entities.Remove(instance);
	}

	protected void Update()
	{
		if (_parent == null)
		{
			// Under Unity's equality a destroyed parent compares equal to null. This replaces it
			// with a true null.
			_parent = null;
		}
	}

	void OnDestroy()
	{
		foreach (var entity in m_entities)
		{
			Destroy(entity);
		}
	}
}
