/*
 * One barrel of a turbolaser: Fire launches a blaster bolt from the barrel's muzzle along its
 * facing (TurbolaserFireControl picks the barrels and the timing).
 */
using UnityEngine;

public class Gun : MonoBehaviour
{
	[SerializeField]
	private GameObject _blasterBolt;

	[SerializeField]
	private Transform _muzzle;

	public void Fire()
	{
		var from = _muzzle != null ? _muzzle : transform;
		Instantiate(_blasterBolt, from.position, from.rotation);
	}
}
