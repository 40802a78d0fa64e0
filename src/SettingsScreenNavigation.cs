/*
 * Runs the settings screen for keyboard and gamepad. It shows one tab at a time and links the open
 * tab's first and last selectables to the fixed buttons around it. While the screen is open, each
 * frame it turns input gestures into selection moves and into presses on left/right widgets.
 * InitScreen must run before the screen opens, because it fetches the input context that Update
 * and BackButtonPressed read; CloseScreen clears the selection and stops that processing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using static LTInput;
using ZenriVik;

public class SettingsScreenNavigation : MonoBehaviour, IUIScreen
{
    [SerializeField]
    InputInterface _input;

    [SerializeField]
    GameObject _tabSelectorPrefab;

    [SerializeField]
    RectTransform _tabSelectorParent;

    [SerializeField]
    SettingsScreenTab[] _tabs;

    [SerializeField]
    Selectable _closeButton;

    [SerializeField]
    Selectable _topSection;

    [SerializeField]
    Selectable _bottomSection;

    [SerializeField]
    Selectable _musicSlider;

    [SerializeField]
    Selectable _sfxSlider;

    [SerializeField]
    Selectable _controlsButton;

    [SerializeField]
    Selectable _videoButton;

    /// <summary>
    /// Fetched by InitScreen and read by Update, NavigateOnDpad and BackButtonPressed.
    /// </summary>
    private MainPauseMenuInputContext m_inputContext;
    private PauseMenuInputContext m_pauseInputContext;

    bool _isOpen;

    MenuSelector _selector;

    /// <summary>
    /// Index into _tabs of the shown tab; LinkSections uses it to choose which buttons to link.
    /// </summary>
    int _openTab;

    protected void Start()
    {
        OpenControlsTab();
    }

    /// <summary>
    /// Hides every tab and then shows only the chosen one; an index outside _tabs throws after all
    /// tabs are already hidden.
    /// </summary>
    private void OnTabChanged( int tab )
    {
        foreach( var t in _tabs )
        {
            t.gameObject.SetActive( false );
        }

        _tabs[tab].gameObject.SetActive( true );

        _openTab = tab;
    }

    public void OpenTab( int tab )
    {
        OnTabChanged( tab );
    }

    public void OpenControlsTab()
    {
        OpenTab( 0 );

        // While the screen is open, LinkSections rewires these links on every frame based on
        // _openTab.
        SettingsScreenNavigation.LinkUpDown( _controlsButton, _tabs[1].FirstSelectable );

        EventSystem.current.SetSelectedGameObject( _videoButton.gameObject );
    }

    public void OpenVideoTab()
    {
        OpenTab( 1 );

        SettingsScreenNavigation.LinkUpDown( _controlsButton, _tabs[0].FirstSelectable );

        EventSystem.current.SetSelectedGameObject( _controlsButton.gameObject );
    }

    /// <summary>
    /// With tab 1 open, the controls button sits above the tab's first selectable and below the sfx
    /// slider; with any other tab open, the video button takes that place. The tab's last
    /// selectable always links down to the close button, and a tab with no first selectable is left
    /// unlinked.
    /// </summary>
    void LinkSections()
    {
        var tab = _tabs[_openTab];
        if( !tab.FirstSelectable )
            return;

        SettingsScreenNavigation.LinkUpDown( tab.LastSelectable, _closeButton );
        SettingsScreenNavigation.LinkUpDown( _openTab!=1 ? _videoButton : _controlsButton, tab.FirstSelectable );
        SettingsScreenNavigation.LinkUpDown( _sfxSlider, (_openTab != 1 ? _videoButton : _controlsButton) );
    }

    /// <summary>
    /// Makes a two-way vertical link; each navigation struct is copied, edited and reassigned, so
    /// the existing left and right links are kept.
    /// </summary>
    public static void LinkUpDown( Selectable upper, Selectable lower )
    {
        var upperNavs = upper.navigation;
        upperNavs.selectOnDown = lower;
        upper.navigation = upperNavs;

        var lowerNavs = lower.navigation;
        lowerNavs.selectOnUp = upper;
        lower.navigation = lowerNavs;
    }

    public Selectable DefaultSelectable
    {
        get { return _musicSlider; }
    }

    public void BackButtonPressed()
    {
        // Hides the settings menu only while the input context reports itself valid.
        if( m_inputContext.IsValid )
            LTGame.Broadcast( new ZenriVik.MainMenu.HideSettingsMenu() );
    }

    /// <summary>
    /// Unity's bool conversion treats a missing or destroyed target as false; returns whether the
    /// selection moved.
    /// </summary>
    private bool TryMoveTo(Selectable objectToSelect) {
        if (objectToSelect) {
            EventSystem.current.SetSelectedGameObject(objectToSelect.gameObject);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sends a pointer click to the current selection; with nothing selected it does nothing.
    /// </summary>
    private void PressSelectedButton()
    {
        if( EventSystem.current.currentSelectedGameObject != null )
            ExecuteEvents.Execute( EventSystem.current.currentSelectedGameObject, new PointerEventData( EventSystem.current ), ExecuteEvents.pointerClickHandler );
    }

    public void InitScreen()
    {
        m_inputContext = _input.Context<MainPauseMenuInputContext>();
        _isOpen = true;
    }

    public void CloseScreen()
    {
        EventSystem.current.SetSelectedGameObject( null );
        _isOpen = false;
    }

    protected void Update()
    {
        if( _isOpen )
        {
            LinkSections();

            // When nothing is selected, falls back to the music slider so the gestures still act
            // on a widget.
            var selected = EventSystem.current.currentSelectedGameObject ?? DefaultSelectable.gameObject;
            var currButtons = selected.GetComponent<ControlsSelectionButtons>();
            if( currButtons != null )
            {
                // SelectLeft/Right or DPadLeft/Right press the widget's left or right button; the
                // dpad also moves focus in NavigateOnDpad, so both can happen in the same frame.
                if( m_inputContext.IsPerforming( MainMenuInputContext.Gestures.SelectLeft ) || m_inputContext.IsPerforming( MainMenuInputContext.Gestures.DPadLeft ) )
                {
                    currButtons.LeftButtonClicked();
                }

                if( m_inputContext.IsPerforming( MainMenuInputContext.Gestures.SelectRight ) || m_inputContext.IsPerforming( MainMenuInputContext.Gestures.DPadRight ) )
                {
                    currButtons.RightButtonClicked();
                }
            }

            // Sliders respond only to the dpad, not to the SelectLeft and SelectRight gestures.
            var currSlider = selected.GetComponent<SliderButtons>();
            if( currSlider != null )
            {
                if( m_inputContext.IsPerforming( MainMenuInputContext.Gestures.DPadLeft ) )
                {
                    currSlider.SliderDownButtonClicked();
                }

                if( m_inputContext.IsPerforming( MainMenuInputContext.Gestures.DPadRight ) )
                {
                    currSlider.SliderUpButtonClicked();
                }
            }

            if( m_inputContext.IsPerforming( MainMenuInputContext.Gestures.Submit ) )
            {
            }

            NavigateOnDpad( selected );
        }
    }

    /// <summary>
    /// Each dpad gesture asks the selected object's Selectable for its neighbour in that direction
    /// and keeps the selection when there is none. The selected object must carry a Selectable,
    /// since the result is used without a check.
    /// </summary>
    void NavigateOnDpad( GameObject selected )
    {
        if( m_inputContext.IsPerforming( MainMenuInputContext.Gestures.DPadUp ) )
        {
            var selectable = selected.GetComponent<Selectable>();
            TryMoveTo( selectable.FindSelectableOnUp() );
        }

        if( m_inputContext.IsPerforming( MainMenuInputContext.Gestures.DPadDown ) )
        {
            var selectable = selected.GetComponent<Selectable>();
            TryMoveTo( selectable.FindSelectableOnDown() );
        }

        if( m_inputContext.IsPerforming( MainMenuInputContext.Gestures.DPadRight ) )
        {
            var selectable = selected.GetComponent<Selectable>();
            TryMoveTo( selectable.FindSelectableOnRight() );
        }

        if( m_inputContext.IsPerforming( MainMenuInputContext.Gestures.DPadLeft ) )
        {
            var selectable = selected.GetComponent<Selectable>();
            TryMoveTo( selectable.FindSelectableOnLeft() );
        }
    }
}
