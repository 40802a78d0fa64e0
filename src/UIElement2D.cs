/*
 * Raises Pressed when an EasyTouch touch starts inside this object's RectTransform, listening only
 * while the component is enabled.
 */
using UnityEngine;

public class UIElement2D : MonoBehaviour
{
    public event System.Action Pressed;

    public RectTransform RectTransform
    {
        get
        {
            // Fetched with GetComponent on every access rather than cached.
            return GetComponent<RectTransform>();
        }
    }

    public bool ContainsPointScreenSpace(Vector2 pointSS)
    {
        return RectTransform.ContainsScreenPoint(pointSS);
    }
    
    void OnEnable()
    {
        EasyTouch.On_TouchStart += OnTouchDown;
    }

    void OnDisable()
    {
        EasyTouch.On_TouchStart -= OnTouchDown;
    }

    private void OnTouchDown(Gesture gesture)
    {
        if(ContainsPointScreenSpace(gesture.position))
        {
            if (Pressed != null)
                Pressed();
        }        
    }
}
