/*
 * Groups several corner touch areas and reports a hold while any one of them is touched.
 */
using Engine;
using UnityEngine;

public class SliceTouchUI : MonoBehaviour
{
    public Collider2D AreaCollider;

    public SliceTouchCornerUI[] Corners
    {
        get
        {
            return _corners;
        }
    }

    [SerializeField] private SliceTouchCornerUI[] _corners;

    private void Start()
    {

    }

    /// <summary>
    /// Checks the corners in order and stops at the first one touching; an empty array gives false.
    /// </summary>
    public bool IsHolding
    {
        get
        {
            foreach (var corner in _corners)
            {
                if (corner.IsTouching)
                {
                    return true;
                }
            }
            return false;
        }
    }

    void Update()
    {
    }
}
