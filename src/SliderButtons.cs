/*
 * Steps a Slider up or down by a fixed amount from two buttons, and swaps both buttons' sprites
 * between their highlighted and default images. Start falls back to a Slider on the same object if
 * none is assigned. It also records the default sprites that UnHighlightButtons restores, so Start
 * must run before UnHighlightButtons is used.
 */
#region Namespaces

using UnityEngine;
using UnityEngine.UI;

#endregion

public class SliderButtons : MonoBehaviour
{
    #region Exposed Method Tests
    [ExposedMethod("SliderUpButtonClicked")]
    public string TestIncrement = "Test Increment";

    [ExposedMethod("SliderDownButtonClicked")]
    public string TestDecrement = "Test Decrement";
    #endregion

    #region Fields & Properties
    [SerializeField]
    private float _changeAmount = 0.1f;

    [SerializeField]
    private Slider _slider;

    [SerializeField]
    private Button _leftButton;

    [SerializeField]
    private Button _rightButton;

    private Sprite _leftDefaultSprite;

    private Sprite _rightDefaultSprite;
    #endregion

    #region Methods
    public void SliderUpButtonClicked()
    {
        // The Slider clamps the result to its range, so from 0.95 on a 0..1 slider one step up
        // gives 1.
        _slider.value = _slider.value + _changeAmount;
    }

    public void SliderDownButtonClicked()
    {
        _slider.value = _slider.value - _changeAmount;
    }

    public void HighlightButtons()
    {
        // Sets the images directly rather than through the button's transition, so the highlighted
        // look stays until UnHighlightButtons is called.
        _leftButton.image.sprite = _leftButton.spriteState.highlightedSprite;
        _rightButton.image.sprite = _rightButton.spriteState.highlightedSprite;
    }

    public void UnHighlightButtons()
    {
        _leftButton.image.sprite = _leftDefaultSprite;
        _rightButton.image.sprite = _rightDefaultSprite;
    }

    private void Start()
    {
        if (_slider == null)
        {
            _slider = GetComponent<Slider>();
        }

        _leftDefaultSprite = _leftButton.image.sprite;
        _rightDefaultSprite = _rightButton.image.sprite;
    }
    #endregion
}
