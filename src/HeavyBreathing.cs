/*
 * Makes a sleeping character breathe by running two coroutines in turn, forever. Each one plays a
 * random snore sound that follows a particle transform, eases two bones' scales along a curve,
 * holds, and then starts the other. Breathing in grows the start bone and shrinks the end bone by
 * the same offset. Breathing out returns both bones to the base scale and also plays the exhale
 * particles. The cycle begins in Start and runs until the object is deactivated or destroyed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class HeavyBreathing : MonoBehaviour
{
    [SerializeField] private AnimationCurve _breathInCurve;
    [SerializeField] private float _breathInDuration = 1.5f;
    [SerializeField] private float _breathInHold = 0.2f;
    [SerializeField] private AnimationCurve _breathOutCurve;
    [SerializeField] private float _breathOutDuration = 1.5f;
    [SerializeField] private float _breathOutHold = 0.2f;
    [SerializeField] private Vector3 _breathInScale;
    [SerializeField] private Transform _startingBone;
    [SerializeField] private Transform _endBone;      
    [SerializeField] private Transform _snoreSFXParticles;      
    [SerializeField] private string[] _snoreInSFX;
    [SerializeField] private string[] _snoreOutSFX;
    private Vector3 startingScale;
    
    void Start()
    {
        // Both bones are scaled from the start bone's original scale, so once breathing runs the
        // end bone takes that base too.
        startingScale = _startingBone.localScale;
        StartCoroutine(BreathIn());
    }

    void Update()
    {
        
    }

    IEnumerator BreathIn()
    {
        float timer = 0;

        // Trigger snore sound
        GameServices.Get<IAudioService>().Play3DSoundFollowingTransform (_snoreInSFX[UnityEngine.Random.Range(0, _snoreInSFX.Length)], _snoreSFXParticles);
            
        // The loop stops once the timer reaches the duration, so the last curve input stays just
        // under 1. For example, with 1.5 s at 60 fps the last input is about 0.99.
        while(timer < _breathInDuration)
        {
            yield return null;

            // move the endpoint bones
            _startingBone.localScale =  Vector3.Lerp(startingScale, startingScale + _breathInScale, _breathInCurve.Evaluate(timer/_breathInDuration));
            _endBone.localScale =       Vector3.Lerp(startingScale, startingScale - _breathInScale, _breathInCurve.Evaluate(timer/_breathInDuration));

            timer += Time.deltaTime;
        }

        yield return new WaitForSeconds(_breathInHold);

        // Each phase starts the next phase as a new coroutine, so only one phase is active at a
        // time.
        StartCoroutine(BreathOut());
    }

    IEnumerator BreathOut()
    {
        float timer = 0;

        // Trigger snore sound
        GameServices.Get<IAudioService>().Play3DSoundFollowingTransform ( _snoreOutSFX[UnityEngine.Random.Range(0, _snoreOutSFX.Length)], _snoreSFXParticles);

        // Trigger snore exhale
        _snoreSFXParticles.GetComponent<ParticleSystem>().Play();

        // Unlike the inhale loop, this one uses <=, so a step can apply with a curve input of
        // exactly 1.
        while(timer <= _breathOutDuration)
        {
            yield return null;

            // move the endpoint bones
            _startingBone.localScale =  Vector3.Lerp(startingScale + _breathInScale, startingScale, _breathOutCurve.Evaluate(timer/_breathOutDuration));
            _endBone.localScale =       Vector3.Lerp(startingScale - _breathInScale, startingScale, _breathOutCurve.Evaluate(timer/_breathOutDuration));

            timer += Time.deltaTime;
        }

        yield return new WaitForSeconds(_breathOutHold);

        StartCoroutine(BreathIn());
    }
}
