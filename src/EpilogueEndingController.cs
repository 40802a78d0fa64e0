/*
 * Runs the ending camera moves in response to two signals, which Start subscribes to and OnDestroy
 * removes. When bread enters the car, the mixer phase blends from the road view to Bob along
 * LerpToBobCurve over LerpToBobDuration. When bread touches Bob, the dolly zoom's contribution
 * ramps linearly from 0 to 1 over ZoomInToBobDuration, and then the component disables itself.
 * Each signal starts a new coroutine, so a repeated signal runs the move again.
 */
using UnityEngine;
using System.Collections;
using Engine.Messaging;

public class EpilogueEndingController : MonoBehaviour
{
    public CameraMixer1D TrackAndBobMixer; // 0 == road follow 1 = bob
    public AnimationCurve LerpToBobCurve;
    public float LerpToBobDuration = .5f;

    public DollyZoomCameraModifier FaceZoomCameraModifier;
    public float ZoomInToBobDuration = .5f;
    
    public BreadTouchBobTrigger TouchBobTrigger;


	void Start () 
    {
        ZenriVik.LTGame.ListenForSignal<BreadEnteredCarSignal>(OnBreadEnteredCar);
        ZenriVik.LTGame.ListenForSignal<BreadTouchedBobSignal>(OnBreadTouchedBob);
	}

    void OnDestroy ()
    {
        ZenriVik.LTGame.UnListenForSignal<BreadEnteredCarSignal>(OnBreadEnteredCar);
        ZenriVik.LTGame.UnListenForSignal<BreadTouchedBobSignal>(OnBreadTouchedBob);
    }
    void OnBreadTouchedBob(ISignal signal)
    {
        StartCoroutine(PlayEndingSequence());
    }

    void OnBreadEnteredCar(ISignal signal)
    {
        StartCoroutine(TransitionToCarInterorRoutine());
    }


    private IEnumerator TransitionToCarInterorRoutine()
    {
        float elapsedTime = 0;
        float lerpLength = LerpToBobDuration;
        
        while (elapsedTime <= lerpLength)
        {
            // Progress is taken before elapsedTime grows, so the first frame uses the curve at 0;
            // with a 0.5 s duration, 0.25 s in evaluates the curve at 0.5.
            float progress = Mathf.Clamp01(elapsedTime / lerpLength);
            progress = LerpToBobCurve.Evaluate(progress);
            TrackAndBobMixer.Phase = progress;
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        // Forces the end phase, since the last loop pass can stop short of 1.
        TrackAndBobMixer.Phase = 1;
    }


    private IEnumerator PlayEndingSequence()
    {
        float elapsedTime = 0;
        while (elapsedTime <= ZoomInToBobDuration)
        {
            float progress = Mathf.Clamp01(elapsedTime / ZoomInToBobDuration);
            FaceZoomCameraModifier.Contribution = progress;
            elapsedTime += Time.deltaTime;

            yield return null;
        }
        // Sets full contribution explicitly, because progress is read before elapsedTime grows and
        // can end below 1.
        FaceZoomCameraModifier.Contribution = 1;
        
        // Disabling does not remove the signal listeners; they stay until OnDestroy.
        enabled = false;
    }

	
}
