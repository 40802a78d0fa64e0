/*
 * Keeps a turret facing its target every frame and fires at most one bolt per coroutine cycle.
 * Each cycle waits a randomized delay, spawns a bolt along the current facing, and tilts it by a
 * random angle.
 */
using UnityEngine;
using System.Collections;

public class BlasterShooter : MonoBehaviour
{
	[SerializeField] private GameObject _blasterBolt;

	[SerializeField] protected Transform _target;

	[SerializeField] private float _delayBetweenShots = 1f;
	[SerializeField] private float _randomDelay = 0.5f;
	[SerializeField] private float _innaccuracy = 10f;
	/// <summary>
	/// Blocks Update from starting a second coroutine until the current shot finishes.
	/// </summary>
	private bool isShooting;

	public void SetTarget(Transform target)
	{
		_target = target;
	}
	
	protected virtual void Update()
	{
		if (_target != null)
		{
			transform.LookAt(_target.position);

			if (!isShooting)
			{
				isShooting = true;
				StartCoroutine(ShootBlaster());
			}
		}
	}

	private IEnumerator ShootBlaster()
	{
		// The delay is centered on _delayBetweenShots with a total width of _randomDelay; for
		// example, 1 and 0.5 give a range of 0.75 to 1.25 seconds.
		float delay = Random.Range(_delayBetweenShots - _randomDelay / 2, _delayBetweenShots + _randomDelay / 2);

		yield return new WaitForSeconds(delay);

		GameObject laser = Instantiate(_blasterBolt, transform.position, transform.rotation) as GameObject;

		float randomX = Random.Range(-_innaccuracy, _innaccuracy);
		float randomy = Random.Range(-_innaccuracy, _innaccuracy);

		// The tilt is applied before the bolt's Start runs, so the bolt flies along the rotated
		// forward direction.
		laser.transform.Rotate(randomX, randomy, 0);
		isShooting = false;
	}
}
