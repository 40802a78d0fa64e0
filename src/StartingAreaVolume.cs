/*
 * A trigger volume spawned around the bread where a zero gravity level starts. OnExited is raised
 * the first time the bread leaves it.
 */
using System;
using UnityEngine;

public class StartingAreaVolume : MonoBehaviour
{
	public event Action OnExited;

	private bool _exited;

	private void OnTriggerExit(Collider other)
	{
		if (_exited || BreadBody.Find(other) == null)
		{
			return;
		}

		_exited = true;
		OnExited.SafeInvoke();
	}
}
