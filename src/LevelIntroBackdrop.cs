/*
 * Fades the CanvasGroup's alpha to a target, one fade at a time, using unscaled time so that the
 * fade still runs while the game is paused. A new LerpTo stops any fade that is running and starts
 * from the alpha the group has at that moment.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Fades the backdrop behind the level intro note.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class LevelIntroBackdrop : MonoBehaviour
{
    public float DefaultDuration = 0.5f;

    private CanvasGroup m_group;
    private Coroutine m_fade;

    public float Alpha
    {
        get { return Group.alpha; }
    }

    private CanvasGroup Group
    {
        get
        {
            gameObject.EnsureComponent(ref m_group);
            return m_group;
        }
    }

    /// <summary>
    /// Fades to endAlpha over duration (the default duration when negative), from startAlpha when given.
    /// </summary>
    public void LerpTo(float endAlpha, float duration = -1f, float startAlpha = -1f)
    {
        // A negative startAlpha keeps the current alpha as the starting point.
        if (startAlpha >= 0f)
        {
            Group.alpha = startAlpha;
        }
        // Two fades running together would overwrite each other's alpha every frame.
        if (m_fade != null)
        {
            StopCoroutine(m_fade);
            m_fade = null;
        }

        duration = duration < 0f ? DefaultDuration : duration;
        // A coroutine cannot be started on an inactive object, so in that case, as with a zero
        // duration, the alpha is set at once.
        if (duration <= 0f || !gameObject.activeInHierarchy)
        {
            Group.alpha = endAlpha;
            return;
        }
        m_fade = StartCoroutine(Fade(Group.alpha, endAlpha, duration));
    }

    private IEnumerator Fade(float from, float to, float duration)
    {
        // Fading from 0 to 1 over 0.5 seconds, the alpha is 0.5 after 0.25 unscaled seconds.
        for (float elapsed = 0f; elapsed < duration; elapsed += Time.unscaledDeltaTime)
        {
            Group.alpha = Mathf.Lerp(from, to, elapsed / duration);
            yield return null;
        }
        // The last step of the loop can stop short of the target, so the target alpha is set
        // exactly here.
        Group.alpha = to;
        m_fade = null;
    }
}
