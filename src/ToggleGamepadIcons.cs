using UnityEngine;

/// <summary>
/// Switches the visible gamepad button icons between the Xbox 360 and PlayStation 4 sets and stores
/// the choice in preferences.
/// </summary>
public class ToggleGamepadIcons : MonoBehaviour {

    [SerializeField]
    private GameObject _xbox360;
	
    [SerializeField]
    private GameObject _xbox360shareButton;

    [SerializeField]
    private GameObject _xbox360CircuitReset;
    
    [SerializeField]
    private GameObject _PS4;

    [SerializeField]
	private GameObject _PS4shareButton;

    [SerializeField]
    private GameObject _PS4CircuitReset;

	private void OnEnable() {
        SetIcons((GamepadIcons)ZenriVik.Preferences.SavedGamepadIcons);
	}

	public void SetIcons(GamepadIcons icons) {
		// Saving first means OnEnable restores the same set next time; any other GamepadIcons
		// value hides both sets.
		ZenriVik.Preferences.SavedGamepadIcons = (int)icons;

		_xbox360.SetActive(icons == GamepadIcons.XBox360);

		_xbox360shareButton.SetActive(icons == GamepadIcons.XBox360);

		_xbox360CircuitReset.SetActive(icons == GamepadIcons.XBox360);
		
		_PS4.SetActive(icons == GamepadIcons.PlayStation4);

		_PS4shareButton.SetActive(icons == GamepadIcons.PlayStation4);

		_PS4CircuitReset.SetActive(icons == GamepadIcons.PlayStation4);
	}
}
