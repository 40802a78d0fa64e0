/*
 * Switches between an on and an off grip indicator and tests screen points against a touch area.
 */
using UnityEngine;

public class TouchGripZoneUI : MonoBehaviour
{
    public RectTransform GripOnRect;
    public RectTransform GripOffRect;
    public RectTransform Area;

    /// <summary>
    /// The getter reads only the on indicator, while the setter passes the opposite value to the
    /// off indicator.
    /// </summary>
    public bool GripOn
    {
        get
        {
            return GripOnRect.gameObject.activeInHierarchy;
        }
        set
        {
            GripOnRect.SetActive(value);
            GripOffRect.SetActive(!value);
        }
    }

    public bool ContainsScreenPoint(Vector2 point)
    {
        return Area.ContainsScreenPoint(point);
    }

    void Update()
    {
    }
}
