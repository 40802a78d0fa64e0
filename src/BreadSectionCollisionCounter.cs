/*
 * Counts the distinct colliders on masked layers that touch this section during the latest physics
 * step: the set is cleared in FixedUpdate, which runs before the step's collision callbacks, and
 * OnCollisionStay refills it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BreadSectionCollisionCounter : MonoBehaviour
{
	private readonly HashSet<Collider> _collidingObjects = new HashSet<Collider>();

	public int NumberOfCollisions
	{
		get
		{
			return _collidingObjects.Count;
		}
	}

	public LayerMask LayerMask { get; set; }

	protected void FixedUpdate()
	{
		_collidingObjects.Clear();
	}

	public void OnCollisionStay(Collision c)
	{
		if (IsInLayerMask(c.gameObject, LayerMask))
		{
			_collidingObjects.Add(c.collider);
		}
	}

	private static bool IsInLayerMask(GameObject obj, LayerMask mask)
	{
		// Tests the object's layer bit in the mask; for example, layer 3 checks bit value 8.
		return (mask.value & (1 << obj.layer)) > 0;
	}

	public void OnTeleportingBread()
	{
		// Drops stale contacts so a moved slice does not report them.
		_collidingObjects.Clear();
	}
}
