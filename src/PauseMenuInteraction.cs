using UnityEngine;

/// <summary>
/// The in-game pause menu: opens on an option (Goals unless told otherwise) and closes.
/// </summary>
public class PauseMenuInteraction : MonoBehaviour
{
    [SerializeField]
    private PauseMenuController _menu;

    private bool m_isOpen;

    public bool IsOpen
    {
        get { return _menu != null ? _menu.IsOpen : m_isOpen; }
    }

    public PauseMenuOptions Selection { get; private set; }

    public void Show()
    {
        Show(PauseMenuOptions.Goals);
    }

    public void Show(PauseMenuOptions option)
    {
        Selection = option;
        m_isOpen = true;
        if (_menu != null)
        {
            _menu.Selection = option;
            _menu.Open();
        }
    }

    public void Hide()
    {
        m_isOpen = false;
        if (_menu != null)
        {
            _menu.Close();
        }
    }
}
