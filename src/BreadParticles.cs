/*
 * At Start, asks every SpreadableSection under this object to spawn particles from each
 * ParticlePool under _particlePoolsObject. Three pools and four sections make twelve calls.
 */
using UnityEngine;

public class BreadParticles : MonoBehaviour
{
	[SerializeField]
	private GameObject _particlePoolsObject;

	// Use this for initialization
	void Start()
	{
		AddParticlesToBread();
	}

	private void AddParticlesToBread()
	{
		var particlePools = _particlePoolsObject.GetComponentsInChildren<ParticlePool>();

		foreach (var thePool in particlePools)
		{
			AddParticlesToSections(thePool);
		}

	}

	private void AddParticlesToSections(ParticlePool _particlePool)
	{
		var sections = GetComponentsInChildren<SpreadableSection>();

		foreach (var section in sections)
		{
			section.SpawnParticlesFromPools(_particlePool);
		}
	}
}
