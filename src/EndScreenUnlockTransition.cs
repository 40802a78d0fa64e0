/*
 * Scales this UI element's rect between zero and full size every frame. It grows while shown and
 * shrinks otherwise, using unscaled time so it keeps moving while the game is paused. Show
 * restarts the growth from zero, and Hide lets it shrink or, when instant, snaps it to zero.
 */
using UnityEngine;

public class EndScreenUnlockTransition : MonoBehaviour
{
    private float _transitionProgress;
    private bool _showing;

    private RectTransform _transform;


    protected void Start()
    {
        _transform = (RectTransform)gameObject.transform;
    }

    protected void Update()
    {
        if (_showing) {
            // Growing at rate 2 takes 0.5 seconds from zero to full size. Shrinking at rate 3
            // takes about 0.33 seconds.
            _transitionProgress = Mathf.Clamp01(_transitionProgress + Time.unscaledDeltaTime * 2);

            float v = _transitionProgress;
            _transform.localScale = new Vector3(v, v, 1);
        }
        else {
            _transitionProgress = Mathf.Clamp01(_transitionProgress - Time.unscaledDeltaTime * 3);

            float v = _transitionProgress;
            _transform.localScale = new Vector3(v, v, 1);
        }
    }

    public void Hide(bool instant)
    {
        _showing = false;
        if (instant)
            _transitionProgress = 0;
    }

    public void Show()
    {
        // Only warns about an unfinished earlier transition, then restarts from zero anyway.
        if (_showing || _transitionProgress > 0)
            Debug.LogWarning("EndScreenUnlockTransition Show is being called before Hide is called/complete (" + _showing + ")");

        _transitionProgress = 0;
        _showing = true;
    }
}
