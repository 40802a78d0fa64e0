/*
 * Keeps a particle system stopped and emits manual bursts at random intervals of 0.2 to 1 second
 * instead, playing a spark sound at this position with each burst.
 */
using UnityEngine;

public class SparkParticleSystemBurst : MonoBehaviour
{
    private float _nextBurst;
    private ParticleSystem _ps;

    public static float RandomSparkTimer
    {
        get
        {
            return UnityEngine.Random.Range(0.2f, 1.0f);
        }
    }

    protected void Start()
    {
        _ps = GetComponent<ParticleSystem>();

        if (_ps == null)
        {
            Debug.LogWarning("SparkCollision has no ParticleSystem, self-destroying...");
            Destroy(this);
            return;
        }
        _ps.Stop();

    }

    protected void Update()
    {
        _nextBurst -= Time.deltaTime;
        // _nextBurst starts at zero, so the first Update with a positive deltaTime fires a burst
        // at once.
        if(_nextBurst < 0)
        {
            _nextBurst = RandomSparkTimer;

            // 10 - 15 guesstimated.
            _ps.Emit(UnityEngine.Random.Range(10, 15));


            IAudioService audio = GameServices.Get<IAudioService>();            
            audio.Play3DSoundAtPosition("PetrolStationLightBulbSpark", transform.position);
        }

    }

}
