/*
 * Start deactivates the listed objects and records their count. StartEnableCoroutine then
 * reactivates them one at a time in random order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnableGOsOverTime : MonoBehaviour
{
	[SerializeField]
	float _duration;

	[SerializeField]
	List<GameObject> _objects;

	int _overallCount;

	IEnumerator EnableObjects()
	{
		while (_objects.Count > 0)
		{
			int r = Random.Range(0, _objects.Count);
			_objects[r].SetActive(true);
			_objects.RemoveAt(r);
			// Ten objects over 5 seconds gives 0.5-second pauses. The list is consumed, so a later
			// call enables nothing.
			yield return new WaitForSeconds(_duration / _overallCount);
		}
	}

	// Use this for initialization
	void Start()
	{
		_overallCount = _objects.Count;
		foreach (GameObject go in _objects)
		{
			if (go.activeSelf)
			{
				go.SetActive(false);
			}
		}
	}

	public void StartEnableCoroutine()
	{
		StartCoroutine(EnableObjects());
	}
}
