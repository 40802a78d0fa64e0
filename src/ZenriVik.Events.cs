/*
 * Defines the bread corner identifiers and the two events a corner touch area broadcasts when a
 * finger starts or stops holding it.
 */
using Holoville.HOTween;
using UnityEngine;

public enum BreadCorners
{
    /// <summary>
    /// None is -1, so the four real corners take 0 to 3 in declaration order.
    /// </summary>
    None = -1,
    TopLeft,
    TopRight,
    BottomLeft,
    BottomRight
}

/// <summary>
/// Carries the corner, the sending touch area, the finger index and the touch position; under
/// manual override the finger is 0 and the position is zero.
/// </summary>
public class SliceCornerHeld : ZenriVik.LTEvent
{
    public SliceCornerHeld(BreadCorners corner, SliceTouchCornerUI source, int fingerIndex, Vector2 touchPosition)
    {
        Corner = corner;
        Source = source;
        FingerIndex = fingerIndex;
        TouchPosition = touchPosition;
    }

    public int FingerIndex;
    public Vector2 TouchPosition;

    public BreadCorners Corner;

    public SliceTouchCornerUI Source;
}

public class SliceCornerReleased : ZenriVik.LTEvent
{
    public SliceCornerReleased(BreadCorners corner, SliceTouchCornerUI source, int fingerIndex, Vector2 touchPosition)
    {
        Corner = corner;
        Source = source;
        FingerIndex = fingerIndex;
        TouchPosition = touchPosition;
    }

    public int FingerIndex;
    public Vector2 TouchPosition;
    public BreadCorners Corner;

    public SliceTouchCornerUI Source;
}
