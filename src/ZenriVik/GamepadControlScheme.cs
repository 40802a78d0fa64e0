/*
 * A gamepad control scheme whose Inspector array holds four corner entries, each pairing a pivot
 * key with a grab key.
 */
namespace ZenriVik
{
    using UnityEngine;

    public class GamepadControlScheme : InputControlScheme
    {
        #region Inspector
        public CornerControls[] Corners = new CornerControls[4];
        [System.Serializable]
        public class CornerControls
        {
            public CornerControls Corner;
            public KeyCode PivotKey;
            public KeyCode GrabKey;
        }
        #endregion
    }
}
