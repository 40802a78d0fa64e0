/*
 * Runs the zero-gravity explosion transition. StartExplosionTransitionSequence starts the
 * coroutine once, and only in ZeroGravity mode. The coroutine waits, flags the camera effect
 * controller for the space transition, and activates the explosion objects. It then sweeps the
 * main camera's swipe post effect from 1 to 0 over _wipeDuration. Finally it clears the flag,
 * deactivates the marked objects and the space sphere, and disables the wipe and its camera.
 */
using UnityEngine;
using System.Collections;

public class PetrolStationZeroGExplosionTransition : PetrolStationExplosionTransition
{
    [SerializeField] private float _delayBeforeExplosionLoad;
    [SerializeField] private float _delayBeforeWipe;
    [SerializeField] private float _wipeDuration;
    [SerializeField] private GameObject[] _explosionGos;
    [SerializeField] private GameObject _spaceSphere;

    void Start()
    {
        foreach (GameObject go in _explosionGos)
        {
            go.SetActive(false);
        }
    }

    IEnumerator ExplosionTransitionCoroutine()
    {
        if(GameManager.Instance)
        {
            GameManager.Instance.breadHealth.edibility.OnTouchedInvincibilityCheat();
        }
        yield return new WaitForSeconds(_delayBeforeExplosionLoad);
        // Make sure cameras match up to be faking enter into star field
        ZenriVik.LTGame.Instance.MainCamera.GetComponent<CameraEffectController>().InSpaceTransition = true;
        yield return new WaitForSeconds(0.04f);
        foreach (GameObject go in _explosionGos)
        {
            go.SetActive(true);
        }
        // The main camera must carry a FullscreenScreenSwipePostEffect, because the result is used
        // without a null check.
        FullscreenScreenSwipePostEffect wipe = Camera.main.GetComponent<Camera>().GetComponent<FullscreenScreenSwipePostEffect>();
        wipe.enabled = true;
        ZenriVik.LTGame.Instance.HUDView.HideFuelMeter();
        if (GameServices.Get<SnapshotService>() != null && GameServices.Get<SnapshotService>().SnapshotPolaroidView != null)
        {
            GameServices.Get<SnapshotService>().SnapshotPolaroidView.gameObject.SetActive(false);
        }
        float t = 0;
        // For example, with _wipeDuration 0.5, at t = 0.25 pct is 0.5 and HorizontalSwipe is 0.5.
        // The clamp keeps the final frame's overshoot from going below 0. A zero duration skips
        // the loop entirely.
        while(t < _wipeDuration)
        {
            t += Time.deltaTime;
            float pct = Mathf.Clamp01(t / _wipeDuration);
            wipe.HorizontalSwipe = 1 - pct;
            yield return null;
        }
        // Cleanup
        ZenriVik.LTGame.Instance.MainCamera.GetComponent<CameraEffectController>().InSpaceTransition = false;

        PetrolStationExplosionDisabledGOMarker[] toDisable = FindObjectsOfType(typeof(PetrolStationExplosionDisabledGOMarker)) as PetrolStationExplosionDisabledGOMarker[];
        foreach (PetrolStationExplosionDisabledGOMarker go in toDisable)
        {
            go.gameObject.SetActive(false);
        }
        _spaceSphere.SetActive(false);
        wipe.Camera.enabled = false;
        wipe.enabled = false;
    }

    public override void TransitionTest()
    {
        // This bypasses the guard and the mode check and never sets _transitionStarted, so it can
        // rerun the coroutine while IsTransitioning stays false.
        StartCoroutine(ExplosionTransitionCoroutine());
    }

    public override void StartExplosionTransitionSequence()
    {
        if (!_transitionStarted && ZenriVik.LTGame.Instance.CurrentMode == LTGameMode.ZeroGravity)
        {
            _transitionStarted = true;
            StartCoroutine(ExplosionTransitionCoroutine());
        }
    }
}
