/*
 * Shows and hides an overlay holding a settings submenu. Open marks the overlay as showing, fades
 * the backdrop in, slides the root in, expands the submenu, initialises every IUIScreen under it
 * and focuses its default selectable. Close retracts the submenu, closes its
 * SettingsScreenNavigation screens, slides the root out and fades the backdrop out. Start retracts
 * the submenu and closes, so the overlay begins hidden, and any change of Selection retracts the
 * submenu.
 */
using ZenriVik;
using ZenriVik.Debugging;
using ZenriVik.Localization;
using ZenriVik.Menus;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MainMenuOverlayController : MonoBehaviour
{
    public OverlayMenuOptions Selection
    {
        get
        {
            return m_selectedOption;
        }
        set
        {
            if(m_selectedOption != value)
            {
                var previous = m_selectedOption;

                m_selectedOption = value;

                OnSelectedOptionChanged(m_selectedOption, previous);
            }
        }
    }

    public float SubmenuExpandDuration = 0.5f;

    public float SubmenuCollapseDuration = 0.05f;

    public bool IsOpen
    {
        get
        {
            return m_isShowing;
        }
    }

    [SerializeField] private SlideUITweener _rootTweener;
    
    [SerializeField] private TutorialBlackoutCanvas _backdrop;

    [SerializeField] private MenuOverlaySubmenu _settingsSubMenu;

    private void Start()
    {
        // Called directly because the Selection setter only fires on a change, and
        // m_selectedOption still holds its default value here.
        OnSelectedOptionChanged(m_selectedOption, OverlayMenuOptions.Resume);

        Close();
    }

    private void OnSelectedOptionChanged(OverlayMenuOptions current, OverlayMenuOptions previous)
    {
		_settingsSubMenu.Retract();
    }
    
    public void Open()
    {
        // Set before the tweens start, as Close clears it after them, so IsOpen reports the
        // requested state rather than the end of the animation.
        m_isShowing = true;

        _backdrop.FadeIn(null);
        
        _rootTweener.SlideIn();
		
		var settingsButton = _settingsSubMenu;

        if (settingsButton != null)
        {
            settingsButton.Expand();
            foreach (var screen in settingsButton.GetComponentsInChildren<IUIScreen>()) screen.InitScreen();
            if(settingsButton.DefaultSelectable != null)
            {
                // Gives keyboard or gamepad navigation a starting point inside the submenu.
                EventSystem.current.SetSelectedGameObject(settingsButton.DefaultSelectable.gameObject);
            }
        }
    }

    public void Close()
    {
		var settingsButton = _settingsSubMenu;

        if (settingsButton != null)
        {
            settingsButton.Retract(0.05f);
            foreach (var screen in settingsButton.GetComponentsInChildren<SettingsScreenNavigation>()) screen.CloseScreen();
        }

        _rootTweener.SlideOut();

        _backdrop.FadeOut(null);

        m_isShowing = false;
    }

    [ExposedMethod("Open")] public string debugOpen;

    [ExposedMethod("Close")] public string debugClose;

    private GameObject currentSelected;

    private OverlayMenuOptions m_selectedOption;

    private bool m_isShowing;
}
