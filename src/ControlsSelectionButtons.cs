/*
 * Shows a pair of UI buttons as highlighted or restores their sprites, and lets other code trigger
 * their click handlers. The default sprites are captured in Start, so UnHighlightButtons relies on
 * Start having run first.
 */
using UnityEngine;

public class ControlsSelectionButtons : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.UI.Button _leftButton;
    [SerializeField]
    private UnityEngine.UI.Button _rightButton;

    private Sprite _leftDefaultSprite;
    private Sprite _rightDefaultSprite;

    public void HighlightButtons()
    {
        // Sets the highlighted sprite directly on each image, outside the button's own selection
        // transition.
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
        _leftDefaultSprite = _leftButton.image.sprite;
        _rightDefaultSprite = _rightButton.image.sprite;
    }

    public void LeftButtonClicked()
    {
        // Calls the registered listeners directly, without any pointer event.
        _leftButton.onClick.Invoke();
    }

    public void RightButtonClicked()
    {
        _rightButton.onClick.Invoke();
    }
}
