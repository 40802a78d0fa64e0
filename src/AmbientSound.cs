/*
 * Plays one looping ambient clip at this object's position when the scene starts, and separately
 * repeats a one-shot noise clip at random intervals. Update starts the timer coroutine whenever
 * none is pending, and the coroutine clears the flag after playing, so the next frame schedules
 * the next noise.
 */
using UnityEngine;

/// <summary>
/// Ambient noise audio clip triggered in PE.
/// </summary>
public class AmbientSound : MonoBehaviour
{
    [SerializeField]
    private string _ambientAudioClip;

    [SerializeField]
    private string _ambientNoiseClip;

    private bool ambientNoiseClipTimer;

    [SerializeField]
    private float _minRandomDelay = 5.0f;

    [SerializeField]
    private float _maxRandomDelay = 10.0f;

    protected void Start()
    {       
        // Handle for play ambient sound on a level
        var clip = _ambientAudioClip;
        // Loop and mixer group are set only when a clip name is given and the returned handle is
        // active.
        if (clip != null)
        {
            // Handle for play 3d sound
            GameServices.Try<IAudioService>((service) =>
            {
                var handle = service.Play3DSoundAtPosition(clip, transform.position);
                if (handle.Active)
                {
                    handle.MixerGroup = GameServices.Get<IAudioFileService>().SoundEffectsGroup;
                    handle.Loop = true;
                }
            });
        }
    }

    void Update()
    {
        // The flag keeps one timer coroutine pending at a time.
        if (!ambientNoiseClipTimer)
        {
            StartCoroutine(AmbientNoiseTimer());
            ambientNoiseClipTimer = true;
        }
    }

    protected System.Collections.IEnumerator AmbientNoiseTimer()
    {
        // With the defaults each noise plays 5 to 10 seconds after the previous one.
        yield return new WaitForSeconds(Random.Range(_minRandomDelay, _maxRandomDelay));

        GameServices.Try<IAudioService>((service) =>
        {
            var handle = service.Play3DSoundAtPosition(_ambientNoiseClip, transform.position);
            if (handle.Active)
            {
                handle.Volume = handle.Volume;
            }
        });

        ambientNoiseClipTimer = false;
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "soundIcon.png", true);
    }
}
