/*
 * Animates the in-car driver and owns the engine loop sound. Each frame, Update reads the road's
 * curvature and smooths it into a normalized turn value for the animator. It also passes the raw
 * angle to the car's steering wheel. It eases a head look angle toward a random target, which
 * UpdateLookTarget re-rolls on a timer that Start begins. The IsAccelerating and IsClutching
 * setters copy their flags into animator bools, and the driving states set them. PlayShockSequence
 * runs a one-time crash: braking flags, sounds, shock layers, a screen fade and a delayed engine
 * stop, then the caller's callback.
 */
using Assets.Scripts.Core;
using System;
using System.Collections;
using UnityEngine;

public class BobTheDriver : IamBehaviour 
{
    [SerializeField]
    private Transform _engineSfxPosition;
    /// <summary>
    /// Handle to the looping engine sound started in Start; StopEngineSFX is the only place that
    /// stops it.
    /// </summary>
    private IAudioHandle _engineSfx;
    public float MaxTurnAngle = 0;
    public float SteeringAngle = 0;
    public Animator DriverAnimator;
    public RunningCar Car;

    private float _turnAngle;
    public float TurnSpeed = 10;
    public FloatRange LookSpeedRange;
    public FloatRange LookUpdateInterval;

    private bool _isAccelerating;
    public bool IsAccelerating
    {
        get { return _isAccelerating; }
        set
        {
            _isAccelerating = value;

            if (DriverAnimator != null)
            {
                DriverAnimator.SetBool("New Bool", value);
            }
        }
    }

    private bool _isClutching;
    public bool IsClutching
    {
        get { return _isClutching;}
        set
        {
            _isClutching = value;
            if (DriverAnimator != null)
            {
                DriverAnimator.SetBool("Clutching", value);
            }
        }
    }

    void Start()
    {
        // Seeds the first look target; UpdateLookTarget schedules itself again each time, so this
        // one call keeps the target changing.
        UpdateLookTarget();

        IAudioService audioService = GameServices.Get<IAudioService>();
        _engineSfx = audioService.Play3DSoundFollowingTransform("CarRunningLoop", _engineSfxPosition, true);
    }

    [ExposedMethod("PlayShockSequence")]
    public string TestShockSequence = "Play Shock Sequence";

    void Update()
    {
        // SteeringAngle is overwritten every frame from the road, so any value set in the
        // inspector is replaced.
        SteeringAngle = Car.Road.RoadCurvature;
        // Each frame this closes a fraction deltaTime*TurnSpeed of the remaining gap. With
        // TurnSpeed 10 at 60 fps that is about a sixth, so the animated turn trails the road.
        _turnAngle = Mathf.LerpAngle(_turnAngle, SteeringAngle, Time.deltaTime * TurnSpeed);
        // Normalizes for the animator: a smoothed 15 degrees with MaxTurnAngle 30 gives 0.5.
        float pct = _turnAngle / MaxTurnAngle;

        if (DriverAnimator != null)
        {
            DriverAnimator.SetFloat("TurnAngle", pct);
        }

        // The wheel gets the raw road angle, while the animator gets the smoothed one.
        Car.SteeringWheel.TurnAngle = SteeringAngle;


        // Eases the head toward the current random target at the speed that was rolled with it.
        _actualLookAngle = Mathf.LerpAngle(_actualLookAngle, _desiredLookAngle, Time.deltaTime * _lookSpeed);
        if (DriverAnimator != null)
        {
            DriverAnimator.SetFloat("New Float", _actualLookAngle);
        }

    }

    private bool _shockPlayed = false;
    /// <summary>
    /// Runs at most once per instance. The routine sets _shockPlayed before its first yield, so any
    /// later call returns early.
    /// </summary>
    public void PlayShockSequence(Action onComplete = null)
    {
        if (_shockPlayed)
        {
            return;
        }
        StartCoroutine(PlayShockSequenceRoutine(onComplete));
    }

    private float _desiredLookAngle;
    private float _actualLookAngle;
    private float _lookSpeed;
    void UpdateLookTarget()
    {
        // Picks a look angle between -90 and 90, a speed from LookSpeedRange and a delay from
        // LookUpdateInterval, then schedules the next pick after that delay.
        _desiredLookAngle = UnityEngine.Random.Range(-90f, 90f);
        _lookSpeed = UnityEngine.Random.Range(LookSpeedRange.Start, LookSpeedRange.End);
        float rate = UnityEngine.Random.Range(LookUpdateInterval.Start, LookUpdateInterval.End);

        Invoke("UpdateLookTarget", rate);
    }

    public void PlayShockReaction(float shockDuration, Action onComplete)
    {
        StartCoroutine(PlayShockReactionRoutine(shockDuration, onComplete));
    }

    private IEnumerator PlayShockReactionRoutine(float shockDuration, Action onComplete)
    {
        float elapsedTime = 0;
        // Ramps both shock layers together toward full weight. With shockDuration 0.6, both are
        // 0.5 after 0.3 s, and the clamp holds the last pass at 1.
        while (elapsedTime <= shockDuration)
        {
            elapsedTime += Time.deltaTime;
            float progressPct = Mathf.Clamp01(elapsedTime / shockDuration);
            int shockLayer1 = DriverAnimator.GetLayerIndex("Shock");
            int shockLayer2 = DriverAnimator.GetLayerIndex("Shock2");
            DriverAnimator.SetLayerWeight(shockLayer1, progressPct);
            DriverAnimator.SetLayerWeight(shockLayer2, progressPct);
            yield return null;
        }
        onComplete.SafeInvoke();
    }

    private IEnumerator PlayShockSequenceRoutine(Action onComplete = null)
    {
        _shockPlayed = true;
        IsAccelerating = false;
        
        // Brake
        IsClutching = true;

        IAudioService audioService = GameServices.Get<IAudioService>();
        var breakAudio = audioService.Play2DSound("TyreScreech");

        // The reaction gets a null callback, so it runs alongside this routine without signalling
        // it.
        PlayShockReaction(.6f, null);
        audioService = GameServices.Get<IAudioService>();
        // breakAudio is reassigned to the crash sound, so the wait loop below ends when CarCrash
        // stops, not the screech.
        breakAudio = audioService.Play2DSound("CarCrash");

        yield return new WaitForSeconds(.4f);

        ZenriVik.LTGame.Instance.SplashScreenUI.FadeIn(1.2f);

        // This starts after the 0.4 s wait, so the engine loop stops about 3.8 s after the
        // sequence begins.
        StartCoroutine(StopEngineSFX(3.4f));

        while (breakAudio.Active)
        {
            yield return null;
        }
        onComplete.SafeInvoke();
    }

    private IEnumerator StopEngineSFX(float delay)
    {
        yield return new WaitForSeconds(delay);

        // Skips the stop when the engine sound never started or has already ended.
        if (_engineSfx != null && _engineSfx.Active)
        {
            _engineSfx.StopAndDestroy();
        }
    }
}
