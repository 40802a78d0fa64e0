/*
 * Moves this RectTransform's anchored x to xInTarget or xOutTarget, either at once or through a
 * coroutine that follows Curve. SlideIn and SlideOut set IsIn before any motion ends. SlideTo
 * stops a running slide first, so only one coroutine drives x, and the next slide starts from
 * wherever x stopped.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Slides a UI element horizontally between an "in" x (on screen) and an "out" x (off screen), in unscaled time.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class SlideUITweener : MonoBehaviour
{
    public float xInTarget;
    public float xOutTarget = -2000f;
    public float Duration = 0.3f;
    public AnimationCurve Curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    private Coroutine m_slide;

    public bool IsIn { get; private set; }

    public float PositionX
    {
        get { return Rect.anchoredPosition.x; }
        set { Rect.anchoredPosition = new Vector2(value, Rect.anchoredPosition.y); }
    }

    public float PositionY
    {
        get { return Rect.anchoredPosition.y; }
        set { Rect.anchoredPosition = new Vector2(Rect.anchoredPosition.x, value); }
    }

    private RectTransform Rect
    {
        get { return (RectTransform)transform; }
    }

    public void SlideIn()
    {
        SlideIn(Duration);
    }

    public void SlideIn(float duration)
    {
        IsIn = true;
        SlideTo(xInTarget, duration);
    }

    public void SlideOut()
    {
        SlideOut(Duration);
    }

    public void SlideOut(bool instant)
    {
        SlideOut(instant ? 0f : Duration);
    }

    public void SlideOut(float duration)
    {
        IsIn = false;
        SlideTo(xOutTarget, duration);
    }

    private void SlideTo(float x, float duration)
    {
        if (m_slide != null)
        {
            StopCoroutine(m_slide);
            m_slide = null;
        }

        // A duration of zero or less, or an inactive object that cannot start coroutines, jumps
        // straight to the target.
        if (duration <= 0f || !gameObject.activeInHierarchy)
        {
            PositionX = x;
            return;
        }
        m_slide = StartCoroutine(Slide(PositionX, x, duration));
    }

    private IEnumerator Slide(float from, float to, float duration)
    {
        // Unscaled time keeps the slide moving while the time scale is 0; with Duration 0.3 and
        // the linear curve, x is halfway at 0.15 s.
        for (float elapsed = 0f; elapsed < duration; elapsed += Time.unscaledDeltaTime)
        {
            PositionX = Mathf.LerpUnclamped(from, to, Curve.Evaluate(elapsed / duration));
            yield return null;
        }
        // The loop stops before elapsed reaches duration, so x is set to the exact target.
        PositionX = to;
        m_slide = null;
    }
}
