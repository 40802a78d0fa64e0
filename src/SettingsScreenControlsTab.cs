/*
 * Controls tab. It builds a control-scheme selector from a prefab the first time it is needed.
 * Each Update then reads Preferences and the camera controllers, shows the keyboard-and-mouse or
 * gamepad panel, sets the widget states and rewires gamepad navigation for the visible panel.
 * Toggle and slider callbacks write back to Preferences, to the camera controllers or straight to
 * PlayerPrefs. A selector index is the ControlSchemes value minus one, so option 0 matches enum
 * value 1 and option 1 matches value 2.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenriVik;

public class SettingsScreenControlsTab : SettingsScreenTab 
{
    [SerializeField]
    GameObject _keyboardAndMouse;

    [SerializeField]
    GameObject _gamepad;

    [SerializeField]
    Slider _mouseViewSensitivitySlider;

    [SerializeField]
    MouseCameraControl _mouseControl;

    [SerializeField]
    CameraControl _gamepadControl;

    [SerializeField]
    ToggleGamepadIcons _gamepadIcons;

    [SerializeField]
    Toggle _invertMouseXToggle;

    [SerializeField]
    Toggle _invertMouseYToggle;

    [SerializeField]
    Toggle _invertGamepadXToggle;

    [SerializeField]
    Toggle _invertGamepadYToggle;

    [SerializeField]
    Toggle _360IconsToggle;

    [SerializeField]
    Toggle _ps4IconsToggle;

    [SerializeField]
    GameObject _controlSchemeSelectorPrefab;

    [SerializeField]
    RectTransform _controlSchemeOptionParent;

    [SerializeField]
    Selectable[] _linkToControlSchemeSelector;

    [SerializeField]
    Selectable _downSelectionKeyboardAndMouse;

    [SerializeField]
    Selectable _downSelectionGamepad;

    /// <summary>
    /// Created lazily; Update uses it without a check and relies on Start having created it first.
    /// </summary>
    MenuSelector _controlSchemeSelector;

    [SerializeField]
    Toggle _buttonsToggle;

    [SerializeField]
    Toggle _mouseDragIndicatorToggle;

    [SerializeField]
    Toggle _hapticFeedbackToggle;

    protected void Start()
    {
        EnsureControlSchemeSelectorExists();
    }

    /// <summary>
    /// Instantiates the selector only once; FirstSelectable also calls this, so navigation can ask
    /// for the selector even before Start has run.
    /// </summary>
    private MenuSelector EnsureControlSchemeSelectorExists()
    {
        if( _controlSchemeSelector == null )
        {
            GameObject selectorObject = GameObject.Instantiate( _controlSchemeSelectorPrefab );
            var selectorTrans = (RectTransform)selectorObject.transform;

            // Passing false keeps the prefab's local layout instead of preserving its world
            // position under the new parent.
            selectorTrans.SetParent( _controlSchemeOptionParent, false );

            _controlSchemeSelector = selectorObject.GetComponent<MenuSelector>();

            var valuesContainer = MenuSelector.CreateOptionsFromLocalizationKeys( "keyboardAndMouse", "gamepad" );

            // Each listed selectable navigates up into the selector; navigation is a struct, so it
            // is copied, edited and assigned back.
            foreach (var selectable in _linkToControlSchemeSelector) {
                var nav = selectable.navigation;
                nav.selectOnUp = _controlSchemeSelector.Selectable;
                selectable.navigation = nav;
            }

            _controlSchemeSelector.OptionsLocalizationKeys = valuesContainer;

            var currScheme = Preferences.ControlScheme;
            // Example: a stored scheme with value 2 selects option index 1.
            _controlSchemeSelector.Selection = (int)currScheme - 1;
            _controlSchemeSelector.AddListener( OnControlSchemeChanged );

            UpdateControlSelectorNavigation( currScheme );
        }

        return _controlSchemeSelector;
    }

    /// <summary>
    /// Moving down from the selector leads to the first control of whichever panel is visible.
    /// </summary>
    private void UpdateControlSelectorNavigation( ControlSchemes scheme )
    {
        var nav = _controlSchemeSelector.Selectable.navigation;
        nav.selectOnDown = scheme == ControlSchemes.KeyboardAndMouse ? _downSelectionKeyboardAndMouse : _downSelectionGamepad;
        _controlSchemeSelector.Selectable.navigation = nav;
    }

    /// <summary>
    /// Up from the buttons toggle goes to the mouse X-invert toggle or the 360-icons toggle, and
    /// right goes to the drag-indicator toggle or the haptic toggle, to match the visible panel.
    /// </summary>
    private void UpdateButtonIconToggleNavigation(ControlSchemes scheme) {
        var nav = _buttonsToggle.navigation;
        nav.selectOnUp = scheme == ControlSchemes.KeyboardAndMouse ? _invertMouseXToggle : _360IconsToggle;
        nav.selectOnRight = scheme == ControlSchemes.KeyboardAndMouse ? _mouseDragIndicatorToggle : _hapticFeedbackToggle;
        _buttonsToggle.navigation = nav;
    }

    /// <summary>
    /// Undoes the minus-one mapping, so selection index 0 becomes scheme value 1.
    /// </summary>
    private static void OnControlSchemeChanged( int selection )
    {
        int zeroBased = selection + 1;
        var val = (ControlSchemes)zeroBased;
        Preferences.ControlScheme = val;
    }

    protected void Update()
    {
        var currScheme = Preferences.ControlScheme;
        // Re-syncing on every frame keeps the selector in step when the scheme is changed
        // elsewhere.
        _controlSchemeSelector.Selection = (int)currScheme - 1;

        _keyboardAndMouse.SetActive( currScheme == ControlSchemes.KeyboardAndMouse );
        _gamepad.SetActive( currScheme == ControlSchemes.Gamepad );

        UpdateControlSelectorNavigation( currScheme );
        UpdateButtonIconToggleNavigation( currScheme );

        // Only the visible panel's widgets are refreshed; the Touch scheme has no widgets here,
        // and any other value logs a warning on every frame.
        switch( currScheme )
        {
            case ControlSchemes.KeyboardAndMouse:
                _mouseViewSensitivitySlider.value = Preferences.MouseViewSensitivity;

                _invertMouseXToggle.isOn = _mouseControl.flipX;
                _invertMouseYToggle.isOn = _mouseControl.flipY;
                // A stored flag of 1 means hidden and checks the toggle; any other value leaves it
                // unchecked.
                _mouseDragIndicatorToggle.isOn = Preferences.MouseDragIndicatorHidden == 1;
                break;
            case ControlSchemes.Gamepad:
                _invertGamepadXToggle.isOn = _gamepadControl.flipX;
                _invertGamepadYToggle.isOn = _gamepadControl.flipY;
                // Icon style 0 checks the 360 toggle and style 1 the PS4 toggle; any other value
                // leaves both unchecked.
                _360IconsToggle.isOn = Preferences.SavedGamepadIcons == 0;
                _ps4IconsToggle.isOn = Preferences.SavedGamepadIcons == 1;
                _hapticFeedbackToggle.isOn = Preferences.HapticFeedbackEnabled;
                break;
            case ControlSchemes.Touch:
                break;
            default:
                Debug.LogWarning( "Unknown control scheme \"" + currScheme + "\"" );
                break;
        }

        _buttonsToggle.isOn = Preferences.ControlsOverlayHidden == 1;
    }

    public override Selectable FirstSelectable
    {
        get { return EnsureControlSchemeSelectorExists().Selectable; }
    }

    public override Selectable LastSelectable
    {
        get { return _buttonsToggle; }
    }

    public override string TabNameLocalizedKey
    {
        get { return "controls"; }
    }

    /// <summary>
    /// Stores the slider value in Preferences and applies it to the mouse camera at once.
    /// </summary>
    public void OnCameraSensitivityChanged()
    {
        Preferences.MouseViewSensitivity = _mouseViewSensitivitySlider.value;
        _mouseControl.Sensitivity = Preferences.MouseViewSensitivity;
    }

    /// <summary>
    /// Each inversion toggle sets the camera component directly and saves the flag as 1 or 0 under
    /// its own PlayerPrefs key, bypassing Preferences.
    /// </summary>
    public void ToggleMouseXInvert()
    {
        _mouseControl.flipX = _invertMouseXToggle.isOn;

        PlayerPrefs.SetInt( "InvertXMouse", _mouseControl.flipX ? 1 : 0 );
    }

    public void ToggleMouseYInvert()
    {
        _mouseControl.flipY = _invertMouseYToggle.isOn;

        PlayerPrefs.SetInt( "InvertYMouse", _mouseControl.flipY ? 1 : 0 );
    }
    public void ToggleGamepadXInvert()
    {
        _gamepadControl.flipX = _invertGamepadXToggle.isOn;

        PlayerPrefs.SetInt( "InvertXGamepad", _gamepadControl.flipX ? 1 : 0 );
    }

    public void ToggleGamepadYInvert()
    {
        _gamepadControl.flipY = _invertGamepadYToggle.isOn;

        PlayerPrefs.SetInt( "InvertYGamepad", _gamepadControl.flipY ? 1 : 0 );
    }

    public void ToggleButtonIcons()
    {
        Preferences.ControlsOverlayHidden = _buttonsToggle.isOn ? 1 : 0;
    }

    public void ToggleHapticFeedback()
    {
        Preferences.HapticFeedbackEnabled = _hapticFeedbackToggle.isOn;
    }

    /// <summary>
    /// 0 and 1 are the icon-style codes that Update maps back to the 360 and PS4 toggles.
    /// </summary>
    public void SetIconsTo360()
    {
        Preferences.SavedGamepadIcons = 0;
    }

    public void SetIconsToPS4()
    {
        Preferences.SavedGamepadIcons = 1;
    }

    public void ToggleMouseDragIndicator()
    {
        Preferences.MouseDragIndicatorHidden = _mouseDragIndicatorToggle.isOn ? 1 : 0;
    }
}
