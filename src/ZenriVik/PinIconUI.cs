/*
 * Shows either the on icon or the off icon of a pin.
 */
namespace ZenriVik
{
    using Engine.Systems.Display.UserInterface;

    using UnityEngine;
    using UnityEngine.UI;

    public class PinIconUI : MonoBehaviour
    {
        public RectTransform OnRect;
        public RectTransform OffRect;
        public RectTransform Area;

        public bool IsOn
        {
            get
            {
                // Reads activeInHierarchy, so this stays false under an inactive parent even after
                // IsOn is set to true.
                return OnRect.gameObject.activeInHierarchy;
            }
            set
            {
                OnRect.SetActive(value);
                OffRect.SetActive(!value);
            }
        }
    }
}
