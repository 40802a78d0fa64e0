/*
 * Intro popup that plays the inherited animator intro, then wipes a full-screen camera effect
 * away. Play fades the shared intro backdrop out, enables the swipe effect and its camera fully
 * covered, starts the base animation, and schedules PlaySwipe after Length seconds. The swipe
 * coroutine then drives HorizontalSwipe from 1 to 0 and switches the effect and its camera off.
 */
#region Namespaces

using UnityEngine;
using UnityEngine.UI;

#endregion

public class ZeroGravityIntroPopup : AnimatedLevelIntroPopupUI
{
    #region Exposed Method Tests
    [ExposedMethod("Play")]
    public string TestPlay = "PlaySequence";
    #endregion

    #region Fields & Properties
    [SerializeField]
    private RectTransform _popupTransform;
    [SerializeField]
    private Graphic _backdropImage;
    [SerializeField]
    private float _swipeDuration;
    [SerializeField]
    private float _swipeDelay;

    public FullscreenScreenSwipePostEffect CameraSwipe;
    #endregion

    #region Methods
    public override void Play()
    {
        ZenriVik.LTGame.Instance.IntroUI.NoteBackdrop.LerpTo(0f, 2f);
        CameraSwipe.enabled = true;
        CameraSwipe.HorizontalSwipe = 1f;
        CameraSwipe.Camera.enabled = true;
        base.Play();
        // Invoke finds PlaySwipe by name, so renaming that method stops the swipe from ever
        // starting.
        Invoke("PlaySwipe", Length);
    }

    public void PlaySwipe()
    {
        StartCoroutine(PlaySwipeRoutine(_swipeDuration));
    }

    System.Collections.IEnumerator PlaySwipeRoutine(float swipeDuration)
    {
        CameraSwipe.HorizontalSwipe = 1f;
        float time = 0f;
        while (time < swipeDuration)
        {
            time += Time.deltaTime;
            // With a 0.5 s swipe, after 0.25 s pct is 0.5 and HorizontalSwipe is 0.5; a duration
            // of 0 or less skips the loop and ends at 0 at once.
            float pct = Mathf.Clamp01(time / (swipeDuration));
            CameraSwipe.HorizontalSwipe = 1f - pct;
            yield return null;
        }

        CameraSwipe.HorizontalSwipe = 0f;
        CameraSwipe.enabled = false;
        CameraSwipe.Camera.enabled = false;
    }

    #endregion
}
