/*
 * Exposes an Image assigned in the Inspector, read-only, through the OverlayImage property for
 * other components.
 */
#region Namespaces

using UnityEngine;
using UnityEngine.UI;

#endregion

public class HurtOverlay : MonoBehaviour
{
    #region Fields & Properties
    [SerializeField]
    private Image _hurtOverlayImage;

    public Image OverlayImage
    {
        get { return _hurtOverlayImage; }
    }
    #endregion
}
