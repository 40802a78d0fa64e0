/*
 * Restores a menu Toggle from a stored 0/1 player preference on Start, and writes the toggle's
 * state back when SaveNewToggleSetting is called. The serialized control scheme picks which key
 * both steps use.
 */
using UnityEngine;
using UnityEngine.UI;

public class May4InvertToggle : MonoBehaviour
{
    [SerializeField]
    private ControlSchemes _controlScheme;
    private Toggle _toggle;

    private enum ControlSchemes
    {
        Gamepad,
        Keyboard
    }

    /// <summary>
    /// Relies on Start having already cached _toggle, so it must not be called before this
    /// component's Start runs.
    /// </summary>
    public void SaveNewToggleSetting()
    {
        switch (_controlScheme)
        {
            case ControlSchemes.Gamepad:
                PlayerPrefs.SetInt("InvertYGamepadMay4", _toggle.isOn ? 1 : 0);
                break;
            case ControlSchemes.Keyboard:
                PlayerPrefs.SetInt("InvertYMouseMay4", _toggle.isOn ? 1 : 0);
                break;
        }
    }

    private void Start()
    {
        _toggle = GetComponent<Toggle>();

        switch (_controlScheme)
        {
            case ControlSchemes.Gamepad:
                // A missing key reads as 0, so the toggle starts off until a choice is saved.
                _toggle.isOn = (PlayerPrefs.GetInt("InvertYGamepadMay4", 0) == 0 ? false : true);
                break;
            case ControlSchemes.Keyboard:
                _toggle.isOn = (PlayerPrefs.GetInt("InvertYMouseMay4", 0) == 0 ? false : true);
                break;
        }
    }
}
