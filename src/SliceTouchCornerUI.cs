/*
 * Tracks whether one finger is pressing this object's 2D collider, and broadcasts a held or
 * released event for every bread corner assigned to it. The EasyTouch handlers are subscribed only
 * while the object is enabled. A touch-down inside the collider records that finger. The hold then
 * ends on that finger's touch-up, or on a later touch-down by the same finger outside the
 * collider. ManualOverride makes both handlers return early, so Update drives the state from
 * OverrideIsTouching instead.
 */
using UnityEngine;

public class SliceTouchCornerUI : MonoBehaviour
{
    public Collider2D Collider
    {
        get
        {
            return _collider;
        }
    }

    private void OnEnable()
    {
        EasyTouch.On_TouchDown += OnTouchCorner;
        EasyTouch.On_TouchUp += OnStopTouchCorner;
    }

    private void OnDisable()
    {
        Disable();
    }

    private void Disable()
    {
        EasyTouch.On_TouchDown -= OnTouchCorner;
        EasyTouch.On_TouchUp -= OnStopTouchCorner;
    }

    public BreadCorners[] Corners
    {
        get
        {
            return _cornerTypes;
        }
    }

    public bool IsTouching
    {
        get
        {
            return _isTouching;
        }
    }

    [SerializeField] private BreadCorners[] _cornerTypes;
    [SerializeField] private BreadControl _bread;

    [SerializeField] private Collider2D _collider;
    private bool _isTouching;

    public bool ManualOverride = false;
    public bool OverrideIsTouching = false;

    /// <summary>
    /// Sends one SliceCornerHeld per entry in _cornerTypes, so a collider covering two corners
    /// produces two events for the same finger.
    /// </summary>
    private void RaiseTouchEvent(int fingerIndex, Vector2 touchPosition)
    {
        foreach (BreadCorners corner in _cornerTypes)
        {
            ZenriVik.LTGame.Broadcast(
                new SliceCornerHeld(corner, this, fingerIndex, touchPosition)
                );
        }
    }

    private void RaiseReleaseEvent(int fingerIndex, Vector2 touchPosition)
    {
        foreach (BreadCorners corner in _cornerTypes)
        {
            ZenriVik.LTGame.Broadcast(
                new SliceCornerReleased(corner, this, fingerIndex, touchPosition)
                );
        }
    }

    /// <summary>
    /// Holds only the latest finger that pressed inside the collider; a second finger pressing
    /// inside replaces it, and the first finger's touch-up is then ignored.
    /// </summary>
    private int _fingerIndex;
    private void OnStopTouchCorner(Gesture gesture)
    {
        if (ManualOverride)
        {
            return;
        }

        if (_fingerIndex == gesture.fingerIndex)
        {
            _isTouching = false;
            RaiseReleaseEvent(gesture.fingerIndex, gesture.position);
        }
    }

    void Update()
    {
        // Events fire only when the state changes, so keeping OverrideIsTouching true raises one
        // held event rather than one per frame; finger 0 and a zero position are sent.
        if (ManualOverride && _isTouching != OverrideIsTouching)
        {
            _isTouching = OverrideIsTouching;

            if (OverrideIsTouching)
            {
                RaiseTouchEvent(0, Vector2.zero);
            }
            else
            {
                RaiseReleaseEvent(0, Vector2.zero);
            }
        }
    }

    private void OnTouchCorner(Gesture gesture)
    {
        if (ManualOverride)
        {
            return;
        }

        // A different finger touching outside the collider leaves the hold as it is, because the
        // branch below requires the recorded finger.
        if (_collider.OverlapPoint(gesture.position))
        {
            _isTouching = true;
            _fingerIndex = gesture.fingerIndex;
            RaiseTouchEvent(_fingerIndex, gesture.position);
        }
        else if (_isTouching
                 && _fingerIndex == gesture.fingerIndex
                 && !_collider.OverlapPoint(gesture.position))
        {
            _isTouching = false;
            RaiseReleaseEvent(_fingerIndex, gesture.position);
        }
    }
}
