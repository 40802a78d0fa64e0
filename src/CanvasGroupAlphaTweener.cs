/*
 * Fades the alpha of the object's CanvasGroup to a target value over a given time, one fade at a
 * time. Awake caches the CanvasGroup. LerpTo activates the object and restarts the fade coroutine.
 * Each fade starts from whatever alpha is current, so a new fade picks up from where an
 * interrupted one stopped.
 */
#region Namespaces

using System.Collections;
using UnityEngine;

#endregion

[RequireComponent(typeof(CanvasGroup))]
public class CanvasGroupAlphaTweener : MonoBehaviour
{
    #region Fields & Properties
    private CanvasGroup _canvasGroup;
    private Coroutine _crossfadeRoutine;
    #endregion

    #region Methods
    public void LerpTo(float alpha, float duration)
    {
        gameObject.SetActive(true);

        // Stopping the running fade first keeps two coroutines from writing alpha on the same
        // frames.
        if (_crossfadeRoutine != null)
        {
            StopCoroutine(_crossfadeRoutine);
        }

        _crossfadeRoutine = StartCoroutine(LerpToCoroutine(alpha, duration));
    }

    IEnumerator LerpToCoroutine(float alpha, float duration)
    {
        float initialAlpha = _canvasGroup.alpha;
        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            float progressPct = Mathf.Clamp01(elapsedTime / duration);
            _canvasGroup.alpha = Mathf.Lerp(initialAlpha, alpha, progressPct);

            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // Sets the exact target at the end, because the loop exits before progress reaches 1; with
        // a duration of zero or less the loop never runs and alpha jumps straight to the target.
        _canvasGroup.alpha = alpha;
    }

    private void Awake()
    {
        _canvasGroup = gameObject.EnsureComponent<CanvasGroup>();
    }
    #endregion
}
