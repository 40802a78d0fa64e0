/*
 * Plays an impact sound when this object is hit hard enough, louder for faster impacts, and caps
 * how many of its sounds play at once. An ImpactNoiseCollisionDispatcher forwards collision enter
 * and stay events to CheckNoise; at the cap the dispatcher is destroyed so no collisions arrive,
 * and each finished sound's destroy callback lowers the count and recreates it.
 */
using System.Collections;
using ZenriVik;
using UnityEngine;

public class ImpactNoise : MonoBehaviour
{
    // Impact noise information
    [SerializeField]
    private string _impactAudioClip;

    [SerializeField]
    private ImpactNoiseCollisionDispatcher _dispatcher = null;

    [SerializeField]
    private int _maximumSoundInstances = 3;
    /// <summary>
    /// Number of this object's sounds still playing.
    /// </summary>
    private uint _instances;

    [SerializeField]
    private float _minThreshold = 0.5f;
    /// <summary>
    /// Thresholds are kept squared to compare against sqrMagnitude without a square root.
    /// </summary>
    private float _sqrMinThreshold;

    [SerializeField]
    private float _maxThreshold = 7f;
    private float _sqrMaxThreshold;

    protected void Start()
    {
        if (_maximumSoundInstances < 1)
        {
            _maximumSoundInstances = 1;
            Debug.LogWarning("Maximum impact noise instancies on game object " + this.gameObject.name + " is less than one, setting to one...");
        }
        // remember squared thresholds
        _sqrMinThreshold = _minThreshold * _minThreshold;
        _sqrMaxThreshold = _maxThreshold * _maxThreshold;

        var game = LTGame.Instance;
        if (game != null && game.CurrentMode == LTGameMode.ZeroGravity)
        {
            // Dividing squared thresholds by 9 divides speed thresholds by 3, so 0.5 becomes about
            // 0.17.
            _sqrMinThreshold /= 3 * 3;
            _sqrMaxThreshold /= 3 * 3;
        }

        if (_dispatcher != null)
        {
            _dispatcher.Setup(
                collisionEnter: CheckNoise,
                collisionStay: CheckNoise);
        }
        else if (game != null)
        {
            // With no dispatcher and no LTGame, collisions are never checked.
            StartCoroutine(CreateImpactNoiseCollisionDispatcher());
        }
    }

    /// <summary>
    /// If this runs before Start, Start finds the dispatcher and wires it through Setup.
    /// </summary>
    public void CreateDispatcher()
    {
        _dispatcher = gameObject.AddComponent<ImpactNoiseCollisionDispatcher>();
    }

    private IEnumerator CreateImpactNoiseCollisionDispatcher()
    {
        // Calling this immediately when loading a LTGame in the editor causes a ScriptableObject initialization error when the editor loads a saved scene.
        while (Time.timeSinceLevelLoad < 3f)
        {
            yield return null;
        }

        _dispatcher = ImpactNoiseCollisionDispatcher.Create(gameObject, collisionEnter: CheckNoise, collisionStay: CheckNoise);
    }

    public void CheckNoise(Collision collision)
    {
        var relativeVelocity = collision.relativeVelocity.sqrMagnitude;

        if (relativeVelocity > _sqrMinThreshold &&
            _instances < _maximumSoundInstances)
        {
            var service = GameServices.Get<IAudioService>();
            if (service != null)
            {
                var handle = GameServices.Get<IAudioService>().Play3DSoundAtPosition(_impactAudioClip, transform.position);
                if (handle.Active)
                {
                    ++_instances;
                    if (_instances == _maximumSoundInstances)
                    {
                        Destroy(_dispatcher);
                        _dispatcher = null;
                    }

                    handle.AddDestroyCallback(OnInstanceDestroyed);

                    // Maps squared speed linearly onto 0 to 1; with defaults 0.25 and 49, speed 5
                    // gives (25 - 0.25) / 48.75, about 0.51.
                    float volumeScale = Mathf.Clamp01((relativeVelocity - _sqrMinThreshold) / (_sqrMaxThreshold - _sqrMinThreshold));
                    handle.Volume *= volumeScale;
                }
                else
                {
                    Debug.LogWarning("Missing impact sound " + _impactAudioClip + " on object " + gameObject.name + " (setting max instances to 0 to avoid spam)");
                    // With the cap at zero the instance check never passes again, so this object
                    // stays silent.
                    _maximumSoundInstances = 0;
                }
            }
        }
    }

    private void OnInstanceDestroyed()
    {
        --_instances;

        // The Unity null check skips recreation once this component is destroyed; otherwise a
        // dispatcher removed at the cap is restored.
        if (this != null && _dispatcher == null)
        {
            _dispatcher = ImpactNoiseCollisionDispatcher.Create(gameObject, collisionEnter: CheckNoise, collisionStay: CheckNoise);
        }
    }
}
