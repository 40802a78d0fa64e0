/*
 * State-machine signals for a touch on a slice corner, carrying the corner, its UI element, the
 * finger index and the touch position. The held and released subclasses add no data, so a signal's
 * type alone tells a state which of the two events occurred.
 */
namespace ZenriVik
{
    using Engine.Messaging;
    using Engine.Systems.FSM;

    using UnityEngine;
    using UnityEngine.UI;

    public class SliceCornerTouchSignal : IStateSignal
    {
        #region Member Variables

        public SliceTouchCornerUI UI;
        public BreadCorners Corner;
        public int FingerIndex;
        public Vector2 TouchPosition;

        #endregion

        public SliceCornerTouchSignal(BreadCorners corner, SliceTouchCornerUI ui, int fingerIndex, Vector2 touchPosition)
        {
            Corner = corner;
            UI = ui;
            FingerIndex = fingerIndex;
            TouchPosition = touchPosition;
        }
    }

    public class SliceCornerHeld : SliceCornerTouchSignal
    {
        public SliceCornerHeld(BreadCorners corner, SliceTouchCornerUI ui, int fingerIndex, Vector2 touchPosition) : base(corner, ui, fingerIndex, touchPosition)
        {
        }
    }

    public class SliceCornerReleased : SliceCornerTouchSignal
    {
        public SliceCornerReleased(BreadCorners corner, SliceTouchCornerUI ui, int fingerIndex, Vector2 touchPosition) : base(corner, ui, fingerIndex, touchPosition)
        {
        }
    }
}
