/*
 * Animates a grid of circles between a locked and an unlocked look, and fades the whole widget
 * through its CanvasGroup. Lock and Unlock each run a 0.1-second Scheduler tween that lerps the
 * circle spacing and scales the grid along a curve. The tween writes only _circleSpacing, and
 * Update copies it onto the GridLayoutGroup each frame. Start calls Unlock, so the widget animates
 * into the unlocked state. Awake must run before Show or Hide, because they use the CanvasGroup it
 * fetches.
 */
using System;
using Holoville.HOTween;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using Object = System.Object;

[RequireComponent(typeof(CanvasGroup))]
public class TouchHoldUI : MonoBehaviour
{
    [SerializeField] private float _lockScale = 1f;
    [SerializeField] private float _unlockScale = 1f;

    [SerializeField] private AnimationCurve _lockScaleCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    [SerializeField] private AnimationCurve _unlockScaleCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    [SerializeField] private GridLayoutGroup _circleGrid;
    [SerializeField] private float _unlockedCircleSpacing = 50f;
    [SerializeField] private float _lockedCircleSpacing;

    private CanvasGroup _canvasGroup;
    private bool _isVisible;

    [ExposedMethod("Lock")] public string TestLock = "Lock";
    [ExposedMethod("Unlock")] public string TestUnlock = "Unlock";

    private float _circleSpacing = 0f;

    public bool IsUnlocked { get; private set; }

    public bool IsVisible
    {
        get
        {
            return _isVisible;
        }
        set
        {
            // Show and Hide change alpha only, so the object stays active and keeps updating.
            _isVisible = value;
            if (_isVisible)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }
    }

    public Vector2 Position
    {
        set
        {
            GetComponent<RectTransform>().position = value;
        }
    }

    public void Show()
    {
        _canvasGroup.alpha = 1f;
    }

    public void Hide()
    {
        _canvasGroup.alpha = 0f;
    }

    public void Lock()
    {
        IsUnlocked = false;
        // No completion callback is passed, so IsUnlocked simply stays false after locking.
        Scheduler.DoFor(0.1f, progress =>
        {
            // With the default spacings of 50 and 0, progress 0.5 gives a spacing of 25.
            _circleSpacing = Mathf.Lerp(_unlockedCircleSpacing, _lockedCircleSpacing, progress);
            // The curve reshapes progress for scale only, while spacing uses progress linearly;
            // with both scales at their default of 1, the scale stays 1.
            float permLerp = _lockScaleCurve.Evaluate(progress);
            _circleGrid.GetComponent<RectTransform>()
                .localScale = Vector3.one * Mathf.Lerp(_unlockScale, _lockScale, permLerp);
        }, null);
    }

    public void Unlock()
    {
        // Cleared first and set true only in the completion callback, so it reads false for the
        // whole tween.
        IsUnlocked = false;
        Scheduler.DoFor(0.1f, UnlockRoutine, () =>
        {
            IsUnlocked = true;
        });
    }

    private void UnlockRoutine(float progressPct)
    {
        _circleSpacing = Mathf.Lerp(_lockedCircleSpacing, _unlockedCircleSpacing, progressPct);
        float permLerp = _unlockScaleCurve.Evaluate(progressPct);
        _circleGrid.GetComponent<RectTransform>()
            .localScale = Vector3.one * Mathf.Lerp(_lockScale, _unlockScale, permLerp);
    }

    void Awake()
    {
        _canvasGroup = gameObject.EnsureComponent<CanvasGroup>();
    }

    // Use this for initialization
    void Start()
    {
        Unlock();
    }

    // Update is called once per frame
    void Update()
    {
        // Applies the tweened spacing to both axes.
        _circleGrid.spacing = Vector2.one * _circleSpacing;
    }
}
