/*
 * Launches a bolt straight ahead at a fixed speed and removes it after its lifetime. On its first
 * trigger contact it damages the player ship or a BlasterTarget. When the player fired it, it
 * reports hits and kills to the player ship, then spawns an explosion, destroys itself and plays
 * an impact sound.
 */
using UnityEngine;

using ZenriVik;

public class BlasterBolt : MonoBehaviour
{
	[SerializeField] private int _damageAmount = 10;
	[SerializeField] private GameObject _blasterExplosion;
	[SerializeField] private float _boltForce;
	[SerializeField] private Rigidbody _rb;
	[SerializeField] private float _lifetime;

	public bool PlayerOwned { get; set; }

	private void Start()
	{
		_rb = GetComponent<Rigidbody>();
		_rb.velocity = transform.forward * _boltForce;
		Destroy(gameObject, _lifetime);
	}

	private void OnTriggerEnter(Collider other)
	{
		// Both lookups go through the attached Rigidbody, which static colliders may not have.
		var target = other.attachedRigidbody ? other.attachedRigidbody.GetComponent<BlasterTarget>() : null;

		if (other.attachedRigidbody && other.attachedRigidbody.gameObject.tag == "Player")
		{
			other.attachedRigidbody.GetComponent<PlayerShipControlWithRoll>().DamageFighter(_damageAmount);
		}

		if (target)
		{
			// TakeDamage returns whether this hit killed the target, which drives the kill reports
			// below.
			bool targetDied = target.TakeDamage(_damageAmount);

			if (PlayerOwned)
			{
				// Only targets flagged IncreasesAccuracy count as hits.
				if (target.IncreasesAccuracy)
				{
					LTGame.Instance.Bread.GetComponent<PlayerShipControlWithRoll>().OnTargetHit();
				}

				if (targetDied)
				{
					if (target.Type == BlasterTarget.TargetType.Turret)
					{
						LTGame.Instance.Bread.GetComponent<PlayerShipControlWithRoll>().OnTurretKilled();
					}
					else if (target.Type == BlasterTarget.TargetType.RyeFighter)
					{
						LTGame.Instance.Bread.GetComponent<PlayerShipControlWithRoll>().OnRyeFighterKilled();
					}
				}
			}
		}

		Instantiate(_blasterExplosion, transform.position, Quaternion.identity);
		Destroy(gameObject);

		// Destroy is deferred to the end of the frame, so transform.position is still readable
		// here.
		GameServices.Get<IAudioService>().Play3DSoundAtPosition("LaserImpact", transform.position);
	}
}
