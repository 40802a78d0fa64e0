#region Namespaces

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

#endregion

/// <summary>
/// Handles the in-game UI widget for displaying the level banner at the beginning of a level.
/// </summary>
public class LevelIntroPopupUI : BaseLevelIntroPopupUI
{
    #region Fields

    [SerializeField]
    PositionTweener _positionTweener;
    [SerializeField]
    ScaleTweener _scaleTweener;
    [SerializeField]
    RotateTweener _rotateTweener;
    [ExposedMethod("Play")]
    public string Test = "Test";

    public float Duration = 1f;

    #endregion

    public override float Length
    {
        get { return Duration; }
    }

    public override void Play()
    {
        _positionTweener.PlayTween();
        _scaleTweener.PlayTween();
        _rotateTweener.PlayTween();
    }

    private void Awake()
    {
        _positionTweener.Stop();
    }
}
