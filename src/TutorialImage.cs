/*
 * One slide of a tutorial slideshow, linked to its neighbours through NextImageSprite and
 * PrevImageSprite. Each slide hides itself on Awake. TweenIn slides it in and only after a delay
 * lets it be dismissed. OnImageTouched hides it and either shows a neighbour, telling the parent
 * TutorialUIController which slide is now current, or, on a forward touch from the last slide,
 * fades the blackout and dismisses the tutorial UI.
 */
using System.Collections;
using System.Collections.Generic;
using ZenriVik;
using UnityEngine;

public class TutorialImage : MonoBehaviour
{

    public TutorialImage NextImageSprite;
    public TutorialImage PrevImageSprite;
    public TutorialImage NextImage { get { return NextImageSprite; } }

    private SlideUITweener _tweener;
    private Animator _aniamtor;
    [SerializeField]
    private TutorialBlackoutCanvas _blackoutCanvas;
    private TutorialUIController _controller;

    private bool _dismissable;
    [SerializeField]
    private float _timeBeforeDismissable = 1.0f;

    private void Awake()
    {
        _tweener = GetComponent<SlideUITweener>();
        _controller = GetComponentInParent<TutorialUIController>();
        _aniamtor = GetComponent<Animator>();

        TweenOut();
    }

    public void TweenIn()
    {
        // Touches are ignored until _timeBeforeDismissable seconds (1 by default) have passed; the
        // same delay gates the animator's "start" flag.
        StartCoroutine(SetDismissableAfterDelay());
        _tweener.SlideIn();
        _aniamtor.enabled = true;
    }

    public void TweenOut()
    {
        _tweener.SlideOut();
       _aniamtor.SetBool("start",false);
    }

    private IEnumerator SetDismissableAfterDelay()
    {
        yield return new WaitForSeconds(_timeBeforeDismissable);
        _dismissable = true;
       _aniamtor.SetBool("start", true);
    }

    private void ReenableControls()
    {
        // Runs once the blackout has faded out, bringing back the touch controls.
        FindObjectOfType<ControlSchemeSelection>().TouchControlScheme.gameObject.SetActive(true);
    }

    public void OnImageTouched(bool isForward)
    {
        if (!_dismissable)
        {
            return;
        }
        TweenOut();
        // Forward only moves on when a next slide exists; a forward touch on the last slide falls
        // through to the dismiss branch below.
        if (NextImageSprite && isForward!=false)
        {
            NextImageSprite.TweenIn();
            _controller.SetCurrentImage(NextImageSprite);
        }
        else if(!isForward)
        {
            PrevImageSprite.TweenIn();
            _controller.SetCurrentImage(PrevImageSprite);
        }
        else if (!NextImageSprite)
        {
            if (isForward)
            {
                //fade out
                _blackoutCanvas.FadeOut(ReenableControls);
                _controller.DismissTutorialUI();
            }
        }
    }
}
