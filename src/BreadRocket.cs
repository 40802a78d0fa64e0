/*
 * Drives one bread rocket's particles and sound. TryInit builds two opposed particle emitters
 * under this transform and a looping 3D sound, guarded so only the first call does the setup. The
 * Thrust setter then maps a signed thrust onto which emitter fires, the particle lifetime and the
 * volume. Enabling and disabling the object resume and pause the sound.
 */
using Assets.Scripts.Core;
using UnityEngine;

public class BreadRocket : MonoBehaviour
{
    [SerializeField]
    private GameObject _zeroGThrustParticleSystemPrefab;

    private ParticleSystem _positive;
    private ParticleSystem _negative;
    private IAudioHandle _sfx;
    private float _currentThrustAbs = 0;
    private float _sfxVolumeAmplitudeModifier = 1;

    /// <summary>
    /// Thrust must not be set before TryInit has run, since it uses both emitters and the sound.
    /// Example: value -0.8 with modifier 2 enables only _positive, gives lifetime 0.8 and volume
    /// 0.8 * 0.125 * 2 = 0.2; beyond ±1 the volume keeps rising but the lifetime stays at 1.
    /// </summary>
    public float Thrust
    {
        set
        {
            _currentThrustAbs = Mathf.Abs(value);
            _positive.enableEmission = value < 0.0f;
            _negative.enableEmission = value > 0.0f;
            float lifetime = Mathf.Clamp01(_currentThrustAbs);
            _positive.startLifetime = lifetime;
            _negative.startLifetime = lifetime;
            _sfx.Volume = _currentThrustAbs * 0.125f * _sfxVolumeAmplitudeModifier;
        }
    }

    protected void Start()
    {
        // Passes the stored modifier back in, so a value set by an earlier TryInit call (such as
        // 2) is kept rather than reset to 1.
        TryInit(_sfxVolumeAmplitudeModifier);
    }

    public void TryInit(float sfxVolumeAmplitudeModifier)
    {
        _sfxVolumeAmplitudeModifier = sfxVolumeAmplitudeModifier;
        if (_positive == null)
        {
            _positive = CreateParticleSystemAt(new Vector3(0.0f, 0.138f, 0.0f), Quaternion.Euler(-90.0f, 0.0f, 0.0f));
            _negative = CreateParticleSystemAt(new Vector3(0.0f, -0.138f, 0.0f), Quaternion.Euler(90.0f, 0.0f, 0.0f));

            var audio = GameServices.Get<IAudioService>();
            _sfx = audio.Play3DSoundFollowingTransform("BreadRocket", transform, true);
            _sfx.DestroyWhenFinished = false;
            _sfx.Volume = 0;
            Thrust = 0;
        }
    }

    protected void OnEnable()
    {
        if (_sfx != null && _sfx.IsPaused)
        {
            _sfx.TogglePause();
        }
    }

    protected void OnDisable()
    {
        if (_sfx != null && _sfx.IsPlaying && !_sfx.IsPaused)
        {
            _sfx.TogglePause();
        }
    }

    private ParticleSystem CreateParticleSystemAt(Vector3 pos, Quaternion rotation)
    {
        var obj = Instantiate(_zeroGThrustParticleSystemPrefab);
        obj.transform.parent = transform;
        obj.transform.localPosition = pos;
        obj.transform.localRotation = rotation;
        obj.transform.localScale = Vector3.one;

        return obj.GetComponent<ParticleSystem>();
    }
}
