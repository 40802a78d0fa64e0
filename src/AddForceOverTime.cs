/*
 * Pushes a chosen Rigidbody for a while after a hard enough collision. OnCollisionEnter compares
 * the impact speed with _triggerForce. It then shows and plays the optional particle effect,
 * disables the optional collider, and starts a coroutine that adds acceleration every frame for
 * _duration seconds. When the coroutine ends, it stops the particles. Subclasses can start the
 * same coroutine through StartAddForceCoroutine.
 */
using UnityEngine;
using System.Collections;

public class AddForceOverTime : MonoBehaviour 
{
	[SerializeField] private Rigidbody _affectedBody;
	[SerializeField] private float _force;
	[SerializeField] private float _duration;
	[SerializeField] protected ParticleSystem _particle;
	[SerializeField] private Collider _collider;
	[SerializeField] protected float _triggerForce;

    protected void StartAddForceCoroutine()
    {
        StartCoroutine(AddForceForSeconds(_duration));
    }

	public void Awake()
	{
        if (_particle != null)
            _particle.gameObject.SetActive(false);
	}

    IEnumerator AddForceForSeconds (float seconds) 
	{
    	float t = 0f;

        // t grows by each frame's deltaTime, so with 0.02 s frames and a 1 s duration the push
        // runs for about 50 frames; a duration of zero or less applies no push at all.
        while (t < seconds)
        {
            t += Time.deltaTime;

            // Constant force is delta V - I need a constant acceleration!
            _affectedBody.AddForceAtPosition(-transform.up * _force, transform.position, ForceMode.Acceleration);

            yield return null;
        }

		if(_particle != null)
		{
			_particle.Stop();
		}
    }

	protected virtual void OnCollisionEnter(Collision collision)
	{
		if(collision.relativeVelocity.magnitude > _triggerForce)
		{
			if(_particle != null)
			{
				_particle.gameObject.SetActive(true);
			}
			
			if(_collider)
			{
				_collider.enabled = false;
			}
			
			StartCoroutine(AddForceForSeconds(_duration));

			if(_particle != null)
			{
				_particle.Play ();
			}
		}
	}
	
	public void SetParticle(ParticleSystem particleSystem)
	{
		_particle = particleSystem;
	}
}
