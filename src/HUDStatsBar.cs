/*
 * Slides the stats bar in and out through its tweener and records whether it is meant to be
 * showing. Show activates the object before sliding it in, while Hide only slides it out and
 * leaves it active. The bar can also be shifted by a fixed offset to keep clear of the screen's
 * safe zone.
 */
using UnityEngine;

/// <summary>
/// The bar of play stats at the top of the HUD (grip, time, edibility) with the pause and share buttons.
/// </summary>
public class HUDStatsBar : MonoBehaviour
{
    public GameObject GripMeterRoot;
    public GameObject TimeRoot;
    public GameObject EdibilityRoot;

    public CrackerCounterAnimator PauseAnimator;
    public CrackerCounterAnimator GripMeterAnimator;

    public UIElement2D PauseButton;
    public UIElement2D ShareButton;

    [SerializeField]
    private SlideUITweener _tweener;
    [SerializeField]
    private float _safezoneOffset = 40f;

    private bool m_safezone;

    public bool IsShowing { get; private set; }

    public void Show(bool visible)
    {
        IsShowing = true;
        gameObject.SetActive(true);
        if (_tweener != null)
        {
            // A true argument slides the bar in over zero seconds; false uses the tweener's own
            // duration.
            _tweener.SlideIn(visible ? 0f : _tweener.Duration);
        }
    }

    public void Hide(bool instant)
    {
        IsShowing = false;
        if (_tweener != null)
        {
            _tweener.SlideOut(instant ? 0f : _tweener.Duration);
        }
    }

    public void ToggleSafezonePositions()
    {
        m_safezone = !m_safezone;
        if (_tweener != null)
        {
            // Each call flips the state and moves by the offset in turn: with an offset of 40, the
            // first call lowers PositionY by 40 and the second raises it by 40 again.
            _tweener.PositionY += m_safezone ? -_safezoneOffset : _safezoneOffset;
        }
    }
}
