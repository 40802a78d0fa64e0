/*
 * Runs an explosion effect that can be repeated. Start zeroes the light and flare and deactivates
 * the objects to show. Unless _waitForSignal is set, it then fires DoFlash after _startingDelay.
 * DoFlash plays a sound chosen by game mode, broadcasts Exploded, emits one particle and swaps the
 * hidden and shown objects. It also sets the light, flare and camera shake to their peaks, which
 * ExplosionLightFade ramps linearly to zero. ResetExplosion broadcasts Reset, undoes the swap and
 * restarts the delayed timer.
 */
using UnityEngine;
using System.Collections;

using ZenriVik;

public class PetrolExplosion : MonoBehaviour 
{
    [SerializeField]
    private bool _waitForSignal;
    [SerializeField]
    private float _startingDelay;
    [SerializeField]
    private float _explosionLightFadeDuration = .1f;
    [SerializeField]
    private Light _explosionLight;
    [SerializeField]
    private LensFlare _explosionFlare;
    [SerializeField]
    private float _camShakeAmmount = 1.0f;
    [SerializeField]
    private float _lensFlareAmount = 2.5f;
    [SerializeField]
    private GameObject[] _goToActivate;
    [SerializeField]
    private GameObject[] _ObjToHide;
    [SerializeField]
    private CameraShake _camShake;
    
    [ExposedMethod("ResetExplosion")]
    public string resetExplosion = "Reset Explosion";
    
    private ParticleSystem particleFlash;
    /// <summary>
    /// Set by DoFlash, cleared by ResetExplosion and read through hasExploded.
    /// </summary>
    private bool kaboom = false;

    public bool hasExploded
    {
        get
        {
            return kaboom;
        }
    }
    
    void Start ()
    {
        // A ParticleSystem must sit on this same object, because DoFlash calls Emit on it without
        // a null check.
        particleFlash = GetComponent<ParticleSystem>();
        if(_explosionFlare)
        {
            _explosionFlare.brightness = 0.0f;
        }
        // The light is required here, unlike the flare and camera shake, which are only touched
        // when assigned.
        _explosionLight.intensity = 0.0f;
        if(_goToActivate.Length > 0)
        {
            foreach(GameObject g in _goToActivate)
            {
                g.SetActive(false);
            }
        }
        // When _waitForSignal is true, nothing in this class starts the explosion, so another
        // caller must invoke DoFlash.
        if(!_waitForSignal)
        {
            StartCoroutine(ExplosionLoopTimer());
        }
    }

    IEnumerator ExplosionLoopTimer()
    {
        yield return new  WaitForSeconds(_startingDelay);
        DoFlash();
    }
    
    public void DoFlash()
    {
        kaboom = true;
        AudioService.PlayUISound(LTGame.Instance.CurrentMode != LTGameMode.ZeroGravity ? "PetrolStationExplosion" : "PetrolStationSpaceExplosion");
        // BroadcastMessage reaches this object and all its children; DontRequireReceiver
        // suppresses the error when none of them has an Exploded method.
        BroadcastMessage("Exploded", SendMessageOptions.DontRequireReceiver);
        particleFlash.Emit(1);
        
        foreach(GameObject g in _ObjToHide)
        {
            g.SetActive(false);
        }

        // This peak of 8 matches the start value that ExplosionLightFade lerps down from, so both
        // must change together.
        _explosionLight.intensity = 8.0f;
        if(_explosionFlare)
        {
            _explosionFlare.brightness = _lensFlareAmount;
        }

        foreach (GameObject g in _goToActivate)
        {
            g.SetActive(true);
            if(g.GetComponent<ParticleSystem>())
            {
                g.GetComponent<ParticleSystem>().enableEmission = true;
            }
        }
        if(_camShake)
        {
            _camShake.shakeAmount = _camShakeAmmount;
        }
        StartCoroutine(ExplosionLightFade());
        
    }

    public void ResetExplosion()
    {
        BroadcastMessage("Reset");
        kaboom = false;
        
        // The reverse swap runs only when _goToActivate has entries, so with an empty array the
        // _ObjToHide objects stay deactivated after a reset.
        if(_goToActivate.Length > 0)
        {
            kaboom = false;            
            foreach (GameObject g in _goToActivate)
            {
                g.SetActive(false);
                if(g.GetComponent<ParticleSystem>())
                {
                    g.GetComponent<ParticleSystem>().enableEmission = false;
                }
            }
            foreach(GameObject g in _ObjToHide)
            {
                g.SetActive(true);
            }
        }
        // Reset always restarts the delayed timer, so the explosion fires again after
        // _startingDelay even when _waitForSignal is set.
        StartCoroutine(ExplosionLoopTimer());
    }

    IEnumerator ExplosionLightFade()
    {
        // The timer advances by each frame's delta until it reaches the duration. For example, 0.1
        // s at 60 fps runs about six frames, and the lerp fraction climbs 0, 0.17, 0.33 and so on
        // without reaching 1.
        for(float timer = 0; timer < _explosionLightFadeDuration; timer += Time.deltaTime)
        {
            _explosionLight.intensity = Mathf.Lerp(8, 0, timer/_explosionLightFadeDuration);
            if(_camShake)
            {
                _camShake.shakeAmount = Mathf.Lerp(_camShakeAmmount, 0, timer/_explosionLightFadeDuration);
            }
            if(_explosionFlare)
            {
                _explosionFlare.brightness = Mathf.Lerp(_lensFlareAmount, 0f, timer/_explosionLightFadeDuration);
            }
            yield return null;
        }
        // The loop exits before the fraction reaches 1, so the final zero values are set here
        // explicitly.
        _explosionLight.intensity = 0;
        if(_camShake)
        {
            _camShake.shakeAmount = 0;
        }
        if(_explosionFlare)
        {
            _explosionFlare.brightness = 0;
        }
    }
}
