/*
 * Runs the pause menu. It slides two button columns and a backdrop in and out, disables the camera
 * control objects while open, and keeps one selected PauseMenuOptions whose button is highlighted
 * and whose submenu is expanded. On the first Update it indexes every PauseMenuButton under the
 * buttons panel by option, activates them, retracts their submenus instantly, then calls Close so
 * the menu starts hidden. Until that happens the dictionary is empty, and Open, Close and
 * selection changes return early. PauseScreenNavigation reads and writes Selection and
 * CurrentFocus to route controller input.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZenriVik.LT;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PauseMenuController : MonoBehaviour {
    [SerializeField]
    SlideUITweener _leftButtonsTweener;

    [SerializeField]
    SlideUITweener _rightButtonsTweener;

    [SerializeField]
    GameObject _buttonsPanel;

    [SerializeField]
    GameObject _cameraControlObject;

    [SerializeField]
    GameObject _cameraLookAroundObject;

    [SerializeField]
    TutorialBlackoutCanvas _backdrop;

    [ExposedMethod("Open")]
    public string debugOpen;

    [ExposedMethod("Close")]
    public string debugClose;

    /// <summary>
    /// Tracks which layer of the pause menu has controller focus; PauseScreenNavigation uses it to
    /// decide what Submit and Back do.
    /// </summary>
    public enum PauseMenuFocus
    {
        Null,
        PauseMenu,
        Restart,
        Sharing,
        Settings,
        Quit,
        Uploading
    }
    
    Vector2 leftButtonsTarget;
    public PauseMenuFocus CurrentFocus;

    bool doOnce;
    void Start() {
        doOnce = true;
        // Stores the left column's slid-in position before any safezone offset, so SetupSafezone
        // always offsets from this base instead of adding up offsets.
        leftButtonsTarget = new Vector2( _leftButtonsTweener.xInTarget, _leftButtonsTweener.PositionY );
    }
    void Update() {
        if( doOnce ) {
            // Zeroing the anchored position and size delta makes the parent rect fill its anchors
            // exactly.
            var parentFrame = (RectTransform)transform.parent;
            parentFrame.anchoredPosition = Vector2.zero;
            parentFrame.sizeDelta = Vector2.zero;
            
            PauseMenuButton[] buttons = _buttonsPanel.GetComponentsInChildren<PauseMenuButton>(true);
            foreach( var button in buttons ) {
                // Dictionary.Add throws if two buttons share an option, so each option must map to
                // exactly one button.
                m_buttonsByOption.Add( button.Option, button );
				// Both branches retract the submenu with zero duration so every submenu starts
				// closed; inactive buttons are also switched on first.
				if( ! button.gameObject.activeInHierarchy ) {
					button.gameObject.SetActive( true );
					if( button.SubMenu != null ) {
						button.SubMenu.Retract( 0 );
					}
				} else if( button.SubMenu != null ) {
					button.SubMenu.Retract( 0 );
				}
            }
            Close(); // this forces checks to ensure the menu opens cleanly.
            doOnce = false;
        }
    }
    
    PauseMenuOptions m_selectedOption;
    public PauseMenuOptions Selection{
        get{ return m_selectedOption; }
        set{
            // Assigning the option that is already selected does nothing, so highlights and
            // submenus change only on a real change.
            if( m_selectedOption != value ){
                var prevSelection = m_selectedOption;
                m_selectedOption = value;
                OnSelectedOptionChanged( m_selectedOption, prevSelection );
            }
        }
    }

    bool m_isShowing;
    public bool IsOpen{
        get{ return m_isShowing; }
    }
    
    Dictionary<PauseMenuOptions, PauseMenuButton> m_buttonsByOption = new Dictionary<PauseMenuOptions, PauseMenuButton>();
    public PauseMenuButton MenuButton( PauseMenuOptions type ) {
        return m_buttonsByOption[ type ];
    }

    void OnSelectedOptionChanged( PauseMenuOptions current, PauseMenuOptions previous ){
        if (m_buttonsByOption.Count < 1)
        {
            return;
        }

        // Sends an analytics event when entering or leaving Sharing; switching between two other
        // options sends nothing.
        if ( current.Equals( PauseMenuOptions.Sharing ) ){
            Bossalytics.SendEvent("share-menu-enter", null);
        } else if ( previous.Equals( PauseMenuOptions.Sharing ) ){
            Bossalytics.SendEvent("share-menu-leave", null);
        }

        // Indexing throws KeyNotFoundException if either option has no button in the dictionary.
        m_buttonsByOption[ previous ].Selected = false;
        m_buttonsByOption[ current ].Selected = true;
        
        MenuOverlaySubmenu currentMenu = MenuButton( current ).SubMenu;
        
        // All submenus, including the current one, are retracted before the current one is
        // expanded again, so at most one ends up open.
        foreach( var option in m_buttonsByOption ) {
            MenuOverlaySubmenu menu = option.Value.SubMenu;
            if( menu ) {
                menu.Retract();
			}
        }
        if( currentMenu != null ) {
            currentMenu.Expand();

            // Every IUIScreen under the newly opened submenu is reinitialised each time its option
            // becomes selected.
            var screens = currentMenu.GetComponentsInChildren<IUIScreen>();
            foreach( var screen in screens ) {
                screen.InitScreen();
            }
        }
    }

    /// <summary>
    /// Open
    /// </summary>
    public void Open(){
        if (m_buttonsByOption.Count < 1)
        {
            return;
        }

        // Epilogue forces Quit and hides all buttons. Tutorial forces Restart and hides only
        // Goals. Any other venue shows all buttons and keeps the previous selection.
        if (ZenriVik.LTGame.Instance.CurrentLevel.Venue == LTVenue.Epilogue)
        {
            Selection = PauseMenuOptions.Quit;

            PauseMenuButton[] buttons = _buttonsPanel.GetComponentsInChildren<PauseMenuButton>(true);
            foreach (var button in buttons)
            {
                button.gameObject.SetActive(false);
            }
        }
        else if (ZenriVik.LTGame.Instance.CurrentLevel.Venue == LTVenue.Tutorial)
        {
            Selection = PauseMenuOptions.Restart;

            PauseMenuButton[] buttons = _buttonsPanel.GetComponentsInChildren<PauseMenuButton>(true);
            foreach (var button in buttons)
            {
                if (button.Option == PauseMenuOptions.Goals)
                {
                    button.gameObject.SetActive(false);
                }else
                {
                    button.gameObject.SetActive(true);
                }
            }
        }else
        {
            PauseMenuButton[] buttons = _buttonsPanel.GetComponentsInChildren<PauseMenuButton>(true);
            foreach (var button in buttons)
            {
                button.gameObject.SetActive(true);
            }
        }

        m_isShowing = true;
        _backdrop.FadeIn();
        _leftButtonsTweener.SlideIn();
        _rightButtonsTweener.SlideIn();

        // Only the current selection's submenu is expanded here; the others stay retracted from
        // earlier selection changes.
        MenuOverlaySubmenu subMenu = MenuButton( Selection ).SubMenu;
        
        if( subMenu != null ) {
            subMenu.Expand();
        }
        if(_cameraControlObject)
        {
            _cameraControlObject.SetActive(false);
        }
        if (_cameraLookAroundObject)
        {
            _cameraLookAroundObject.SetActive(false);
        }

        CurrentFocus = PauseMenuFocus.PauseMenu;

        // Focus starts on the selected option's button so the pad can navigate straight away.
        EventSystem.current.SetSelectedGameObject( MenuButton( Selection ).gameObject );
    }
    
    /// <summary>
    /// Close
    /// </summary>
    public void Close(){
        if (m_buttonsByOption.Count < 1)
        {
            return;
        }

        MenuOverlaySubmenu subMenu = MenuButton( Selection ).SubMenu;
        if( subMenu != null ) {
            // Close uses short fixed durations (0.05 s for the submenu, 0.1 s for the columns),
            // while Open uses the tweeners' own defaults.
            subMenu.Retract( 0.05f );
        }

        _leftButtonsTweener.SlideOut( 0.1f );
        _rightButtonsTweener.SlideOut( 0.1f );
        
        if(_cameraControlObject)
        {
            _cameraControlObject.SetActive(true);
        }
        if (_cameraLookAroundObject)
        {
            _cameraLookAroundObject.SetActive(true);
        }
        
        _backdrop.FadeOut();
        m_isShowing = false;

        // Clearing the selection stops PauseScreenNavigation from moving or submitting, since it
        // acts only on a current selection.
        EventSystem.current.SetSelectedGameObject(null);
        CurrentFocus = PauseMenuFocus.Null;
    }

    public bool IsPlaying {
        get {
            return _leftButtonsTweener.PositionX > -155;
        }
    }

    /// <summary>
    /// With setPosition true the column moves at once; with false only the stop point of the next
    /// SlideIn changes. The safezone shift is the smaller screen side times the scale: 1080x1920
    /// with a scale of 0.05 adds 54 to x.
    /// </summary>
    void SetupSafezone( bool setPosition ) {
		Vector2 leftTarget = leftButtonsTarget;

		if( ZenriVik.Preferences.SafezoneEnabled ) {
	        var minDimension = Mathf.Min( Screen.width, Screen.height );
	        leftTarget.x +=  MobileDeviceQuality.safezoneOffsetScale * minDimension;
		}
        // The Y target is always the base Y plus -67, whether or not the safezone is enabled.
        const float buttonHeight = -67;
        _leftButtonsTweener.PositionY = leftTarget.y + buttonHeight;
        if( setPosition ) {
            _leftButtonsTweener.PositionX = leftTarget.x;
        } else {
            _leftButtonsTweener.xInTarget = leftTarget.x;
        }
    }
    
    public void ToggleSafezonePositions() {
        SetupSafezone( true );
    }
}
