/*
 * Smashes a checkpoint. It blows its own rigidbody away from the child Smashable plate, smashes
 * the plate, fades the glow light out and winds down the particle effects under _stopOnSmash.
 */
using System.Collections;
using UnityEngine;

public class CheckpointSmash : MonoBehaviour
{
	[SerializeField]
	private Light _glowLight;

	[SerializeField] private GameObject _stopOnSmash;

	[SerializeField]
	private float _lightFadeDuration = 1;

	public float ExplosiveForce;
	public float ExplosiveRadius;

	private Smashable smashPlate;

	private float startingLightIntensity;
	private Rigidbody m_rb;

	private void Awake()
	{
		m_rb = GetComponent<Rigidbody>();
	}

	private void Start()
	{
		startingLightIntensity = _glowLight.intensity;
		smashPlate = GetComponentInChildren<Smashable>();
	}
	
	public void Smash()
	{
		// Acts only while the plate's dead flag is false.
		if (smashPlate.dead == false)
		{
			m_rb.AddExplosionForce(ExplosiveForce, smashPlate.transform.position, ExplosiveRadius);
			smashPlate.Smash();
			CheckpointSmashed();
		}
	}

	private void CheckpointSmashed()
	{
		StartCoroutine(LightFade());

		var pss = _stopOnSmash.GetComponentsInChildren<ParticleSystem>();
		foreach (var ps in pss)
		{
			// Emission stops, but particles already alive play on at double speed, so they finish
			// sooner.
			ps.enableEmission = false;
			ps.playbackSpeed = 2;
		}
	}

	private IEnumerator LightFade()
	{
		float timer = 0;
		while (timer < _lightFadeDuration)
		{
			yield return null;
			timer += Time.deltaTime;
			_glowLight.intensity = Mathf.Lerp(startingLightIntensity, 0, timer / _lightFadeDuration);
		}
		// The final assignment also covers a zero duration, where the loop never runs.
		_glowLight.intensity = 0;
	}
}
