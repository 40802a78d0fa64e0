/*
 * Shows or hides the look overlay by toggling its game object, and exposes its RectTransform.
 */
using UnityEngine;

public class TouchHUDLook : MonoBehaviour
{
    public bool IsVisible
    {
        get
        {
            return gameObject.activeInHierarchy;
        }
        set
        {
            gameObject.SetActive(value);
        }
    }

    public RectTransform RectTransform
    {
        get
        {
            // Fetched with GetComponent on every access, not cached.
            return GetComponent<RectTransform>();
        }
    }
}
