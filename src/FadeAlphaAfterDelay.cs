/*
 * Fades a CanvasGroup from fully visible to invisible after a delay, either on enable or through
 * StartFade. Show and Hide cancel any running fade and snap to either end.
 */
using UnityEngine;
using System.Collections;

public class FadeAlphaAfterDelay : MonoBehaviour {
    [SerializeField] private bool _fadeOnEnable;
    [SerializeField] private float _delay;
    [SerializeField] private float _fadeDuration;
    private CanvasGroup _canvasGroup;

    private IEnumerator Fade() {
        _canvasGroup.alpha = 1;
        _canvasGroup.interactable = true;

        yield return new WaitForSeconds(_delay);

        float t = 0;
        // t runs from 0 to 1 over _fadeDuration seconds; with 2 seconds at 60 fps each frame adds
        // about 0.0083.
        while (t < 1f) {
            _canvasGroup.alpha = 1 - t;
            t += Time.deltaTime / _fadeDuration;
            yield return null;
        }

        // Sets the exact end value, since the last loop step leaves alpha slightly above 0.
        _canvasGroup.alpha = 0;
        _canvasGroup.interactable = false;
    }

    public void StartFade() {
        StartCoroutine(Fade());
    }

    void Awake () {
        _canvasGroup = GetComponent<CanvasGroup>();
	}

    void OnEnable()
    {
        if (_fadeOnEnable)
        {
            StartFade();
        } 
    }

    public void Show()
    {
        // Stopping coroutines first keeps a running fade from overwriting the alpha set here.
        StopAllCoroutines();
        _canvasGroup.interactable = true;
        _canvasGroup.alpha = 1;
    }

    public void Hide()
    {
        StopAllCoroutines();
        _canvasGroup.alpha = 0;
        _canvasGroup.interactable = false;
    }
}
