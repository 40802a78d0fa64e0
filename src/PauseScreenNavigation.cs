/*
 * Routes gamepad input for the pause menu each frame while PauseMenuInputContext is valid. D-pad
 * gestures either adjust the selected slider or controls widget, or move the EventSystem
 * selection. While focus is on the top-level button list, the selected button's option becomes the
 * controller's Selection, and Submit moves focus into that option's submenu. Back steps focus
 * outward one level based on the controller's CurrentFocus, or broadcasts HideSettingsMenu from
 * the top level. RemoveSharingButton reshapes the button column when the share entry is removed.
 */
using ZenriVik.MainMenu;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;

public class PauseScreenNavigation : MonoBehaviour
{
    [SerializeField]
    private PauseMenuController _controller;

    [SerializeField]
    private InputInterface _input;
    private PauseMenuInputContext _pauseMenuInputContext;

    [SerializeField]
    private SettingsScreenNavigation _pauseSettingsMenu;

    private bool _isOpen = false;

    /// <summary>
    /// Expects child objects at these exact paths; Transform.Find returns null for a missing one
    /// and the calls below would then throw. The method hides Share, shifts Settings and Quit up
    /// one slot, and links Restart and Settings vertically so the pad skips the gap.
    /// </summary>
    public void RemoveSharingButton()
    {
        var restartTransform = transform.Find("Buttons Panel/Restart button");
        var shareTransform = transform.Find("Buttons Panel/Share Button");
        var settingsTransform = transform.Find("Buttons Panel/Settings Button");
        var quitTransform = transform.Find("Buttons Panel/Quit Button");

        //disable relevant visuals
        shareTransform.gameObject.SetActive(false);

        Image shareImage = shareTransform.GetComponent<Image>();
        shareImage.enabled = false;
        shareImage.enabled = false;

        //swap buttons positions
        quitTransform.position = settingsTransform.position;
        settingsTransform.position = shareTransform.position;


        //setup selection
        Selectable restartSelectable = restartTransform.GetComponent<Selectable>();
        Selectable settingsSelectable = settingsTransform.GetComponent<Selectable>();

        Navigation nav = restartSelectable.navigation;
        nav.selectOnDown = settingsSelectable;

        restartSelectable.navigation = nav;

        nav = settingsSelectable.navigation;
        nav.selectOnUp = restartSelectable;

        settingsSelectable.navigation = nav;
    }

    public void Init()
    {
        _pauseMenuInputContext = _input.Context<PauseMenuInputContext>();
    }

    /// <summary>
    /// Sends a synthetic pointer click to the selected object, so its click handlers run as if it
    /// were tapped.
    /// </summary>
    void PressSelectedButton()
    {
        if (EventSystem.current.currentSelectedGameObject != null)
        {
            var pointer = new PointerEventData(EventSystem.current);
            ExecuteEvents.Execute(EventSystem.current.currentSelectedGameObject, pointer, ExecuteEvents.pointerClickHandler);
        }
    }
    void NavigateOnDPad()
    {
        EventSystem eventSystem = EventSystem.current;
        if (eventSystem.currentSelectedGameObject != null)
        {
            var selectable = eventSystem.currentSelectedGameObject.GetComponent<Selectable>();

            // Left or right on a slider with SliderButtons steps its value, and the move checks
            // below still run, so selection can also move sideways in the same frame.
            var slideronscreen = selectable.GetComponent<SliderButtons>();
            var controlOptionsSelection = selectable.GetComponentInChildren<ControlsSelectionButtons>();
            if (slideronscreen)
            {
                if (_pauseMenuInputContext.IsPerforming(PauseMenuInputContext.Gestures.DPadLeft))
                {
                    slideronscreen.GetComponent<SliderButtons>().SliderDownButtonClicked();
                }
                if (_pauseMenuInputContext.IsPerforming(PauseMenuInputContext.Gestures.DPadRight))
                {
                    slideronscreen.GetComponent<SliderButtons>().SliderUpButtonClicked();
                }
            }
            if (controlOptionsSelection)
            {
                // The controls widget also reacts to SelectLeft and SelectRight, not only to the
                // D-pad directions.
                if (_pauseMenuInputContext.IsPerforming(PauseMenuInputContext.Gestures.DPadLeft) || _pauseMenuInputContext.IsPerforming(PauseMenuInputContext.Gestures.SelectLeft))
                {
                    controlOptionsSelection.LeftButtonClicked();
                }
                if (_pauseMenuInputContext.IsPerforming(PauseMenuInputContext.Gestures.DPadRight) || _pauseMenuInputContext.IsPerforming(PauseMenuInputContext.Gestures.SelectRight))
                {
                    controlOptionsSelection.RightButtonClicked();
                }
            }

            // If several directions fire in one frame, the last matching check wins, in the order
            // Right over Left over Down over Up.
            Selectable nextSelectable = null;
            if (_pauseMenuInputContext.IsPerforming(PauseMenuInputContext.Gestures.DPadUp))
            {
                nextSelectable = selectable.FindSelectableOnUp();
            }
            if (_pauseMenuInputContext.IsPerforming(PauseMenuInputContext.Gestures.DPadDown))
            {
                nextSelectable = selectable.FindSelectableOnDown();
            }
            if (_pauseMenuInputContext.IsPerforming(PauseMenuInputContext.Gestures.DPadLeft))
            {
                nextSelectable = selectable.FindSelectableOnLeft();
            }
            if (_pauseMenuInputContext.IsPerforming(PauseMenuInputContext.Gestures.DPadRight))
            {
                nextSelectable = selectable.FindSelectableOnRight();
            }

            if (nextSelectable != null && nextSelectable.gameObject != null)
            {
                eventSystem.SetSelectedGameObject(nextSelectable.gameObject);
            }
        }
    }

    void Start()
    {
        Init();
    }

    void Update()
    {
        if (!_input.Context<PauseMenuInputContext>().IsValid)
        {
            return;
        }

        NavigateOnDPad();
        
        if(EventSystem.current.currentSelectedGameObject != null)
        {
            Selectable selectedEvent = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>();

            if (selectedEvent != null)
            {
                PauseMenuButton pauseButton = selectedEvent.GetComponent<PauseMenuButton>();
                // Only at the top-level list does moving onto a button change the controller's
                // Selection; inside a submenu the selection stays fixed.
                if (_controller.CurrentFocus == PauseMenuController.PauseMenuFocus.PauseMenu)
                {
                    if (pauseButton != null)
                    {
                        // Through the controller's change handler, just moving onto a button
                        // expands that option's submenu, before any Submit.
                        _controller.Selection = pauseButton.Option;

                        //submit 
                        if (_pauseMenuInputContext.IsPerforming(PauseMenuInputContext.Gestures.Submit))
                        {
                            // Submit sets the focus layer for the chosen option. Goals instead
                            // fires a click on the button and leaves focus on the list.
                            switch (pauseButton.Option)
                            {
                                case PauseMenuOptions.Restart:
                                    _controller.CurrentFocus = PauseMenuController.PauseMenuFocus.Restart;
                                    break;
                                case PauseMenuOptions.Settings:
                                    _controller.CurrentFocus = PauseMenuController.PauseMenuFocus.Settings;
                                    break;
                                case PauseMenuOptions.Sharing:
                                    _controller.CurrentFocus = PauseMenuController.PauseMenuFocus.Sharing;
                                    break;
                                case PauseMenuOptions.Quit:
                                    _controller.CurrentFocus = PauseMenuController.PauseMenuFocus.Quit;
                                    break;
                                case PauseMenuOptions.Goals:
                                    //SFX not linked to ZenriVik's click
                                    PressSelectedButton();						
                                    break;
                            }

                            if (pauseButton.Option != PauseMenuOptions.Goals)
                            {
                                // Moves selection into the submenu's DefaultSelectable; every
                                // button other than Goals needs a SubMenu with a DefaultSelectable
                                // set.
                                EventSystem.current.SetSelectedGameObject(pauseButton.SubMenu.DefaultSelectable.gameObject);	
                            }
                        }
                    }
                }
                else if (_pauseMenuInputContext.IsPerforming(PauseMenuInputContext.Gestures.Submit))
                {

                }
            }
        }

        // Back is checked even when nothing is selected, so it still works after Close has cleared
        // the selection.
        if (_input.Context<PauseMenuInputContext>().IsPerforming(PauseMenuInputContext.Gestures.Back))
        {
            switch (_controller.CurrentFocus)
            {
                // At the top level, Back broadcasts HideSettingsMenu instead of changing focus.
                case PauseMenuController.PauseMenuFocus.PauseMenu:
                    ZenriVik.LTGame.Broadcast( new HideSettingsMenu() );
                    break;

                // Uploading sits under Sharing, so Back returns to the sharing submenu's default
                // control rather than to the top list.
                case PauseMenuController.PauseMenuFocus.Uploading:
                    _controller.CurrentFocus = PauseMenuController.PauseMenuFocus.Sharing;
                    EventSystem.current.SetSelectedGameObject(_controller.MenuButton(PauseMenuOptions.Sharing).SubMenu.DefaultSelectable.gameObject);
                    break;

                // Any other focus (Restart, Settings, Sharing, Quit or Null) returns to the top
                // list with the current option's button selected.
                default:
                    _controller.CurrentFocus = PauseMenuController.PauseMenuFocus.PauseMenu;
                    EventSystem.current.SetSelectedGameObject(_controller.MenuButton(_controller.Selection).gameObject);
                    break;
            }
        }
    }
}
