/*
 * Drives the end screen panel's entrance and exit. Each public transition activates this object
 * and the panel, cross-fades the Animator to a named state and records the request in State.
 * AnimateUnlocksOut hides the three unlock panels when the screen leaves.
 */
using UnityEngine;

public class EndScreenAnimator : MonoBehaviour
{
    [SerializeField]
    Animator _animator;

    [SerializeField]
    PositionTweener _dropInPositionTweener;
    [SerializeField]
    ScaleTweener _dropInScaleTweener;
    [SerializeField]
    RotateTweener _dropInRotateTweener;
    [SerializeField]
    EndScreen _endScreenPanel;
    [SerializeField]
    float _dropInInitialTilt;
    [SerializeField]
    float _dropInInitialScale;
    [SerializeField]
    float _alphaLerpTime;

    [SerializeField]
    PositionTweener _dropOutPositionTweener;
    [SerializeField]
    ScaleTweener _dropOutScaleTweener;

    [SerializeField]
    PositionTweener _peekUpPositionTweener;
    [SerializeField]
    float _peekUpOffscreePosition;

    [SerializeField]
    float _popOutInitialYOffset;
    [SerializeField]
    float _popOutInitialScale;
    [SerializeField]
    float _peekUpInitialScale;

    [SerializeField]
    PositionTweener _popOutPositionTweener;
    [SerializeField]
    ScaleTweener _popOutScaleTweener;

    [SerializeField]
    EndScreenModeUnlocked _modeUnlocked;
    [SerializeField]
    EndScreenNextLevelUnlocked _nextLevelUnlocked;
    [SerializeField]
    EndScreenLevelUnlockedOtherModes _levelUnlockedOnOtherModes;

    ChildGraphicAlphaTweener m_alphaTweener;

    public enum States
    {
        DropIn,
        DropOut,
        PeekUp,
        PopOut
    }

    [ExposedMethod("DropIn")]
    public string TestDropIn = "Drop In";

    [ExposedMethod("DropOut")]
    public string TestDropOut = "Drop Out";

    [ExposedMethod("PeekUp")]
    public string TestPeekUp = "Peek Up";

    [ExposedMethod("PopOut")]
    public string TestPopOut = "Pop Out";

    /// <summary>
    /// This is the last transition requested. It is set right after the cross-fade starts, not when
    /// the animation ends.
    /// </summary>
    public States State { get; private set; }

    public void DropIn()
    {
        gameObject.SetActive(true);
        Show();
        // The second argument is a normalized transition time, so the blend lasts 2% of the target
        // state's length.
        _animator.CrossFade("DropIn", 0.02f);
        State = States.DropIn;
    }

    public void DropOut()
    {
        gameObject.SetActive(true);
        Show();
        _animator.CrossFade("DropOut", 0.02f);
        State = States.DropOut;
    }

    public void PeekUp()
    {
    }

    public void PopOut()
    {
        gameObject.SetActive(true);
        Show();
        // PopOut plays the Animator state named PopUp, so the state name and the enum value
        // differ.
        _animator.CrossFade("PopUp", 0.02f);
        State = States.PopOut;
    }

    public void Hide()
    {
        _endScreenPanel.gameObject.SetActive(false);
    }

    public void Show()
    {
        _endScreenPanel.gameObject.SetActive(true);
    }

    void Awake()
    {
        // EnsureComponent fills m_alphaTweener from this object, and its root is then pointed at
        // the end screen panel.
        gameObject.EnsureComponent(ref m_alphaTweener);
        m_alphaTweener.RootGO = _endScreenPanel.gameObject;
    }
    
    public void AnimateUnlocksOut()
    {
        // Each unlock panel is optional, and unassigned ones are skipped.
        if(_modeUnlocked)
        {
            _modeUnlocked.Hide();
        }
        if(_nextLevelUnlocked)
        {
            _nextLevelUnlocked.Hide();
        }
        if(_levelUnlockedOnOtherModes)
        {
            _levelUnlockedOnOtherModes.Hide();
        }
    }

    public void AnimateUnlocksIn(LTVenue? venueUnlocked, LTVenue? venueUnlockedInFreeRoam, LTGameMode mode)
    {
    }
}
