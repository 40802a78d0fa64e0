/*
 * Runs the final checkpoint's claim sequence. The bread's root rigidbody is made kinematic and
 * tied by an AlignTransform to HoldTransform, then pulled into place while the camera pitches and
 * pans. It is then released, followed by smoke, a shake, fireworks and an upward launch. Activate
 * and Deactivate only set the pillar animator flags, and Claim starts the sequence. Camera input
 * is turned off at the start of the routine and turned back on only when its last step runs.
 */
using Engine.Cameras;
using UnityEngine;
using System.Collections;
using Assets.Scripts.Core;
using ZenriVik;

public class LastCheckpointMarkup : CheckpointMarkupBase
{
    [ExposedMethodAttribute("PlayClaimSequence")]
    public string TestClaimRoutine = "Claim Sequence";

    public CheckpointPlate Plate;

    public Animator PillarAnimator;

    public Transform HoldTransform;

    public ParticleSystem SmokeParticlePrefab;

    public GoalExplosionStart Exploder;

    /// <summary>
    /// Start and end local positions of HoldTransform during the reel-in. Both defaults are equal,
    /// so the hold point stays still unless one is changed.
    /// </summary>
    public Vector3 InitialBagelHoldOffset = new Vector3(0, 0, 1.6f);
    public Vector3 FinalBagelHoldOffset = new Vector3(0, 0, 1.6f);

    public float GravitateDuration = 1;

    public float PredropDelay = 1;

    public float ConfinedPitchAngle = 30;

    public float AutoPanCameraRate = 2;

    public float FinalExplosiveForceIntensity = 2;

    [SerializeField]
    private AnimationCurve _pitchCorrectionCurve;

    public override void Activate()
    {
        base.Activate();

        PillarAnimator.SetBool("Claimed", false);
        PillarAnimator.SetBool("PillarActive", true);
    }

    public override void Claim()
    {
        PlayClaimSequence();
    }

    public override void Deactivate()
    {
        base.Deactivate();

        PillarAnimator.SetBool("Claimed", false);
        PillarAnimator.SetBool("PillarActive", false);
    }

    /// <summary>
    /// Left empty, so the final checkpoint never shows a next-checkpoint highlight.
    /// </summary>
    public override void HighlightAsNext()
    {
    }

    public void PlayClaimSequence()
    {
        StartCoroutine (PlayClaimRoutine(LTGame.Instance.Bread));
    }


    /// <summary>
    /// Eases angleY from its starting value to pitch over the given duration, shaped by
    /// _pitchCorrectionCurve. LerpAngle takes the shorter way around 360.
    /// </summary>
    IEnumerator ConstrainCameraPitchRoutine(ThirdPersonCamera camera, float pitch, float duration)
    {
        float time = 0;
        float initialPitch = camera.angleY;

        while (time < duration)
        {
            time += Time.deltaTime;
            float progress = Mathf.Clamp01(time / duration);

            progress = _pitchCorrectionCurve.Evaluate(progress);
            float newPitch = Mathf.LerpAngle(initialPitch, pitch, progress);

            camera.angleY = newPitch;

            yield return null;
        }
    }

    IEnumerator ReelInHold(float duration)
    {
        float gravitateTime = 0;
        while (gravitateTime < duration)
        {
            gravitateTime += Time.deltaTime;
            float progress = Mathf.Clamp01(gravitateTime / duration);
            Vector3 newOffset = Vector3.Lerp(InitialBagelHoldOffset, FinalBagelHoldOffset, progress);
            HoldTransform.localPosition = newOffset;

            yield return null;
        }
    }

    IEnumerator AutoPanCameraRoutine(ThirdPersonCamera camera, float spinRate, float duration)
    {
        float time = 0;
        
        while (time < duration)
        {
            time += Time.deltaTime;
            // spinRate is in angle units per 1/60 s, so the default of 2 turns the camera 120
            // units per second.
            camera.angleX += spinRate * 60f * Time.deltaTime;

            yield return null;
        }
    }

    private IEnumerator PlayClaimRoutine(BreadControl bread)
    {
        var drumroll = AudioService.PlayUISound("CircuitLastCheckpointDrumroll");
        // Loop is only set on a sound handle that actually started playing.
        if (drumroll.Active)
        {
            drumroll.Loop = true;
        }
        
        GameManager.Instance.PermitCameraInput = false;

        Rigidbody rb = bread.Model.RootRigidbody;

        // Any earlier aligner is replaced with a fresh one. Unity's Destroy is deferred to the end
        // of the frame, so the old and new components exist together briefly.
        AlignTransform alignScipt = rb.gameObject.GetComponent<AlignTransform>();
        if (alignScipt != null)
        {
            Destroy(alignScipt);
        }

        alignScipt = rb.gameObject.AddComponent<AlignTransform>();
        alignScipt.TargetTM = HoldTransform;

        HoldTransform.localPosition = InitialBagelHoldOffset;

        // Position stays off until the mantle loop ends, so the loop, not the aligner, moves the
        // body. Rotation is switched on just before the loop.
        alignScipt.Position.Enabled = false;
        alignScipt.Rotation.Enabled = false;

        // Kinematic with colliders off, so physics and collisions cannot fight the scripted move.
        rb.isKinematic = true;
        bread.CollidersEnabled = false;

        // These three coroutines run alongside the mantle loop below for the same
        // GravitateDuration.
        StartCoroutine(ReelInHold(GravitateDuration));
        StartCoroutine(ConstrainCameraPitchRoutine(bread.Camera.PlayCamera, ConfinedPitchAngle, GravitateDuration));
        StartCoroutine(AutoPanCameraRoutine(bread.Camera.PlayCamera, AutoPanCameraRate, GravitateDuration));

        bread.Camera.ShakeCamera.PlayShake(1, 4, 2);

        alignScipt.Rotation.Enabled = true;
        PillarAnimator.SetBool("Claimed", true);

        //Mantle Into Position;
        float timeToMantlePoint = 0;
        float toMantleTime = GravitateDuration;
        while (timeToMantlePoint < GravitateDuration)
        {
            timeToMantlePoint += Time.deltaTime;
            float progress = Mathf.Clamp01(timeToMantlePoint / (toMantleTime));

            // Each frame lerps from the current position, so the approach eases out. At half time,
            // that frame covers half of the gap still left. The assignment after the loop snaps
            // the body exactly onto the target.
            Vector3 newPosition = Vector3.Lerp(rb.transform.position, HoldTransform.position, progress);
            rb.transform.position = newPosition;
            yield return null;
        }
        rb.transform.position = HoldTransform.position;

        alignScipt.Position.Enabled = true;
        alignScipt.Rotation.Enabled = true;
        HoldTransform.localPosition = FinalBagelHoldOffset;

        StopCoroutine("AutoPanCameraRoutine");

        PillarAnimator.SetBool("PillarActive", false);

        var smoke = (ParticleSystem)Instantiate (SmokeParticlePrefab, rb.position, rb.rotation);
        smoke.ParentTo(rb, true);
        

        // After PredropDelay the aligner is removed and physics restored, so the bread drops
        // before the explosion steps.
        yield return new WaitForSeconds(PredropDelay);
        Destroy(alignScipt);
        bread.CollidersEnabled = true;
        rb.isKinematic = false;

        // Fixed timing: wait 1 s, shake, wait 0.2 s, launch sound, wait 0.3 s, then the explosion.
        yield return new WaitForSeconds (1f);
        Exploder.TriggerShake();
        yield return new WaitForSeconds (0.2f);
        
        var fireworksLaunchSfx = AudioService.PlayUISound("CircuitLastCheckpointFireworksLaunch");
        yield return new WaitForSeconds (0.3f);

        // The lambda captures both sound handles so they can be stopped when the explosion calls
        // back.
        Exploder.TriggerExplosion(() => 
            {
                // stop sounds that shouldn't repeat during the remainder of career mode
                if (drumroll.Active)
                {
                    drumroll.StopAndDestroy();
                }

                if (fireworksLaunchSfx.Active)
                {
                    fireworksLaunchSfx.StopAndDestroy();
                }
            }
       );

        // Added to any force already pending on the bread, not replacing it.
        bread.ExplosiveForce += Vector3.up * FinalExplosiveForceIntensity;

        GameManager.Instance.PermitCameraInput = true;
    }
}
