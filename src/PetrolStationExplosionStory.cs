/*
 * Runs the Adventure-mode explosion transition. The explosion objects start inactive, and
 * StartExplosionTransitionSequence hides the touch camera controls and starts one coroutine. That
 * coroutine switches from the main camera to _explosionCam with the CCTV canvas and shakes it
 * along a curve. It then fades a white overlay in, deactivates the marked objects, and activates
 * the explosion objects behind the white. Finally it drops the explosion camera and canvas and
 * fades the overlay out.
 */
using UnityEngine;
using System.Collections;

using ZenriVik;

public class PetrolStationExplosionStory : PetrolStationExplosionTransition
{
    [SerializeField] private GameObject _explosionCam;
    [SerializeField] private GameObject _CCTVCanvas;
    [SerializeField] private GameObject[] _explosionGos;
    [SerializeField] private float _maxShakeAmount;
    [SerializeField] private float _screenShakeTime;
    [SerializeField] private AnimationCurve _screenShakeCurve;
    [SerializeField] private float _whiteFadeInTime;
    [SerializeField] private AnimationCurve _whiteFadeInCurve;
    [SerializeField] private CanvasGroup _whiteOut;
    [SerializeField] private float _whiteOutTimeBeforeExplosionLoad;
    [SerializeField] private float _whiteOutWaitAfterLoadForFadeOut;
    [SerializeField] private float _whiteFadeOutTime;
    [SerializeField] private AnimationCurve _whiteFadeOutCurve;

    void Start()
    {
        foreach (GameObject go in _explosionGos)
        {
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the serialized array itself rather than a copy, so callers share its contents.
    /// </summary>
    public GameObject[] GetExplosionGOs()
    {
        return _explosionGos;
    }

    IEnumerator ExplosionTransitionCoroutine()
    {
        float t = 0;
        if(GameManager.Instance)
        {
            GameManager.Instance.breadHealth.edibility.OnTouchedInvincibilityCheat();
        }
        // Only the main camera's Camera component is disabled, not its GameObject, and Camera.main
        // must exist when this runs.
        Camera.main.GetComponent<Camera>().enabled = false;
        _explosionCam.SetActive(true);
        _CCTVCanvas.SetActive(true);
        if(GameServices.Get<SnapshotService>() != null && GameServices.Get<SnapshotService>().SnapshotPolaroidView != null)
        {
            GameServices.Get<SnapshotService>().SnapshotPolaroidView.gameObject.SetActive(false);
        }
        LTGame.Instance.HUDView.StatsBar.Hide(true);
        // Camera Shake
        CameraShake shake = _explosionCam.GetComponent<CameraShake>();
        while(t < 1)
        {
            // The progress t is normalised, with each frame adding delta divided by the duration;
            // for example, 2 s at 60 fps adds about 0.0083 per frame, taking roughly 120 frames. A
            // zero duration makes t infinite and ends the loop after one frame.
            t += (Time.deltaTime/_screenShakeTime);
            shake.shakeAmount = _maxShakeAmount*_screenShakeCurve.Evaluate(t);
            yield return null;
        }
        t = 0;
        // The loop uses <= and so runs until t passes 1, which means the last evaluation can fall
        // beyond the curve's end; the alpha is then forced to exactly 1.
        while(t <= 1)
        {
            t += (Time.deltaTime/_whiteFadeInTime);
            _whiteOut.alpha = _whiteFadeInCurve.Evaluate(t);
            yield return null;
        }
        _whiteOut.alpha = 1;
        
        // FindObjectsOfType returns only active objects. This runs while the screen is fully
        // white, so their disappearance is hidden.
        PetrolStationExplosionDisabledGOMarker[] toDisable = FindObjectsOfType( typeof(PetrolStationExplosionDisabledGOMarker) ) as PetrolStationExplosionDisabledGOMarker[];
        foreach(PetrolStationExplosionDisabledGOMarker go in toDisable)
        {
            go.gameObject.SetActive(false);
        }
        // After white out, do Explosion Load
        yield return new WaitForSeconds(_whiteOutTimeBeforeExplosionLoad);
        // Load explosion world
        foreach(GameObject go in _explosionGos)
        {
            go.SetActive(true);
        }
        _explosionCam.SetActive(false);
        _CCTVCanvas.SetActive(false);
        // Wait for world pop in
        yield return new WaitForSeconds(_whiteOutWaitAfterLoadForFadeOut);
        // Then Fade Out
        t = 0;
        while(t <= 1)
        {
            t += (Time.deltaTime/_whiteFadeOutTime);
            _whiteOut.alpha = _whiteFadeOutCurve.Evaluate(t);
            yield return null;
        }
        _whiteOut.alpha = 0;
    }

    public override void TransitionTest()
    {
        StartExplosionTransitionSequence();
    }

    public override void StartExplosionTransitionSequence()
    {
        // The transition runs at most once, and only in Adventure mode; TransitionTest also goes
        // through this guard.
        if(!_transitionStarted && ZenriVik.LTGame.Instance.CurrentMode == LTGameMode.Adventure)
        {
            ZenriVik.LTGame.Instance.HUDView.TouchHUD.LookAnalog.Visible = false;
            ZenriVik.LTGame.Instance.HUDView.TouchHUD.CameraTurnUI.IsVisible = false;
            _transitionStarted = true;
            StartCoroutine(ExplosionTransitionCoroutine());
        }
    }
}
