/*
 * Copies this object's Slider value onto another Slider whenever SetOtherSliderToNewValue is
 * called, for example from a UI event.
 */
#region Namespaces

using UnityEngine;
using UnityEngine.UI;

#endregion

public class SetOtherSlider : MonoBehaviour
{
    #region Fields & Properties
    [SerializeField]
    private Slider _sliderToChange;

    private Slider _thisSlider;

    private Slider Slider
    {
        get
        {
            // Looks up the Slider on first use and caches it for later calls.
            return _thisSlider ?? (_thisSlider = GetComponent<Slider>());
        }
    }
    #endregion

    #region Methods
    public void SetOtherSliderToNewValue()
    {
        _sliderToChange.value = Slider.value;
    }
    #endregion
}
