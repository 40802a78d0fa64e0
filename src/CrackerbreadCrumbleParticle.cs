/*
 * Spawns crumb particles at the contact points of collisions faster than _hitThreshold. It creates
 * new systems until a cap is reached, then reuses inactive ones.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrackerbreadCrumbleParticle : MonoBehaviour
{
	[SerializeField] private float _hitThreshold;
	[SerializeField] private ParticleSystem _crumbleParticle;
	private List<ParticleSystem> _crumbles;
	[SerializeField] private int _maxInstantiatedParticles = 5;
	[SerializeField] private int _maxParticlesPerCollision = 2;

	private void OnCollisionEnter(Collision collision)
	{
		float velocity = collision.relativeVelocity.magnitude;
		for (int i = 0; i < _maxParticlesPerCollision; i++ )
		{
			// Stops early when the collision has fewer contacts than _maxParticlesPerCollision.
			if(i == collision.contacts.Length)
				return;

			if (velocity > _hitThreshold)
			{
				// The <= test lets the pool grow to one past the cap, so the default of 5 allows
				// six systems.
				if (_crumbles.Count <= _maxInstantiatedParticles)
				{
					var go = Instantiate(_crumbleParticle, collision.contacts[i].point, Quaternion.identity) as ParticleSystem;
					go.transform.parent = transform;
					_crumbles.Add(go);
				}
				else
				{
					// Only an inactive system is reused, at the current contact point; if
					// every system is active, no crumb appears.
					foreach (var ps in _crumbles)
					{
						if (!ps.gameObject.activeSelf)
						{
							ps.transform.position = collision.contacts[i].point;
							ps.gameObject.SetActive(true);
							ps.Play();
							break;
						}
					}
				}
			}
		}
	}

	private void Start()
	{
		_crumbles = new List<ParticleSystem>();
	}
}
