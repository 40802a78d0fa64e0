using UnityEngine;

/// <summary>
/// The settings overlay of the main menu: opens on an option and closes.
/// </summary>
public class SettingsMenuController : MonoBehaviour
{
    [SerializeField]
    private MainMenuOverlayController _overlay;

    private bool m_isOpen;

    public bool IsOpen
    {
        get { return _overlay != null ? _overlay.IsOpen : m_isOpen; }
    }

    public OverlayMenuOptions Selection { get; private set; }

    public void Show(OverlayMenuOptions option)
    {
        Selection = option;
        m_isOpen = true;
        if (_overlay != null)
        {
            _overlay.Selection = option;
            _overlay.Open();
        }
    }

    public void Hide()
    {
        m_isOpen = false;
        if (_overlay != null)
        {
            _overlay.Close();
        }
    }
}
