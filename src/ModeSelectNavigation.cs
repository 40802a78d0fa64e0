/*
 * Handles keyboard and gamepad navigation on the mode-select screen. While enabled it subscribes
 * handlers for the stick and D-pad directions plus Submit and Back, and OnDisable removes the same
 * pairs. A directional gesture passes the current element's neighbour link to TrySelectElement.
 * That method broadcasts GameModeSelectedSignal for the mode reached, or for the remembered mode
 * when leaving the back button. It assigns SelectedElement itself only when the target is the back
 * button. Submit returns to the community view from the back button, starts the tutorial for the
 * tutorial mode and otherwise broadcasts a mode click.
 */
using Engine.Input;
using ZenriVik;
using UnityEngine;

public class ModeSelectNavigation : MonoBehaviour
{
    /// <summary>
    /// Backing field; write through SelectedElement so the IsSelected flags stay in step.
    /// </summary>
    [Edit.ReadOnly]
    private SelectableUIElement _selectedElement;
    private UserInputInterface _input;
    /// <summary>
    /// The mode element that was selected just before moving onto the back button; it is broadcast
    /// again when the selection leaves the back button.
    /// </summary>
    private CalendarCoverGameMode _lastModeElement;
    private MainMenuInputContext _inputContext;

    public SelectableUIElement BackButton;

    public SelectableUIElement SelectedElement {
        get { return _selectedElement; } 
        set
        {
            // Re-assigning the same element does nothing, so IsSelected is not toggled off and on.
            if (_selectedElement != value)
            {
                if (_selectedElement != null)
                {
                    _selectedElement.IsSelected = false;
                }

                _selectedElement = value;

                if (_selectedElement != null)
                {
                    _selectedElement.IsSelected = true;
                }
            }
        }
    }

    void OnEnable()
    {
        // The context is created here rather than in Awake so it exists before the listeners are
        // added. Every ListenForGesture below has a matching UnListenForGesture in OnDisable.
        gameObject.EnsureComponent(ref _input);
        _inputContext = _input.Context<MainMenuInputContext>();
        _inputContext.ListenForGesture(MainMenuInputContext.Gestures.SelectUp, OnSelectUp);
        _inputContext.ListenForGesture(MainMenuInputContext.Gestures.SelectDown, SelectDown);
        _inputContext.ListenForGesture(MainMenuInputContext.Gestures.SelectLeft, SelectLeft);
        _inputContext.ListenForGesture(MainMenuInputContext.Gestures.SelectRight, SelectRight);
        _inputContext.ListenForGesture(MainMenuInputContext.Gestures.DPadUp, OnSelectUp);
        _inputContext.ListenForGesture(MainMenuInputContext.Gestures.DPadDown, SelectDown);
        _inputContext.ListenForGesture(MainMenuInputContext.Gestures.DPadLeft, SelectLeft);
        _inputContext.ListenForGesture(MainMenuInputContext.Gestures.DPadRight, SelectRight);
        _inputContext.ListenForGesture(MainMenuInputContext.Gestures.Submit, OnSubmit);
        _inputContext.ListenForGesture(MainMenuInputContext.Gestures.Back, OnBack);
    }

    void OnDisable()
    {
        _inputContext.UnListenForGesture(MainMenuInputContext.Gestures.SelectUp, OnSelectUp);
        _inputContext.UnListenForGesture(MainMenuInputContext.Gestures.SelectDown, SelectDown);
        _inputContext.UnListenForGesture(MainMenuInputContext.Gestures.SelectLeft, SelectLeft);
        _inputContext.UnListenForGesture(MainMenuInputContext.Gestures.SelectRight, SelectRight);
        _inputContext.UnListenForGesture(MainMenuInputContext.Gestures.DPadUp, OnSelectUp);
        _inputContext.UnListenForGesture(MainMenuInputContext.Gestures.DPadDown, SelectDown);
        _inputContext.UnListenForGesture(MainMenuInputContext.Gestures.DPadLeft, SelectLeft);
        _inputContext.UnListenForGesture(MainMenuInputContext.Gestures.DPadRight, SelectRight);
        _inputContext.UnListenForGesture(MainMenuInputContext.Gestures.Submit, OnSubmit);
        _inputContext.UnListenForGesture(MainMenuInputContext.Gestures.Back, OnBack);
    }

    private void OnBack(InputGesture inputGesture, MainMenuInputContext.Gestures gestures)
    {
        // Back returns to the community view whatever is selected.
        LTGame.Broadcast(new global::ZenriVik.MainMenu.Signals.ViewCommunity());
    }

    void OnSubmit(InputGesture inputGesture, MainMenuInputContext.Gestures gestures)
    {
        // There is no return after this broadcast, so the calendar lookup below also runs on the
        // same element.
        if (SelectedElement == BackButton)
        {
            LTGame.Broadcast(new global::ZenriVik.MainMenu.Signals.ViewCommunity());
        }

        // SelectedElement must be non-null here, or GetComponent throws.
        var calElem = SelectedElement.GetComponent<CalendarCoverGameMode>();
        if (calElem != null)
        {
            // Tutorial gets its own start signal; every other mode is reported as a click with its
            // mode value.
            if (calElem.Mode == LTGameMode.Tutorial)
            {
                LTGame.Broadcast<ZenriVik.MainMenu.Signals.StartTutorialSignal>(new ZenriVik.MainMenu.Signals.StartTutorialSignal());
            }
            else
            {
                LTGame.Broadcast(new GameModeClickedSignal(calElem.Mode));
            }
        }
    }

    void OnSelectUp(InputGesture inputGesture, MainMenuInputContext.Gestures gestures)
    {
        // The neighbour link may be null; TrySelectElement then broadcasts nothing and does not
        // select the back button.
        TrySelectElement(SelectedElement.SelectionUp);
    }

    void SelectDown(InputGesture inputGesture, MainMenuInputContext.Gestures gestures)
    {
        TrySelectElement(SelectedElement.SelectionDown);
    }

    void SelectLeft(InputGesture inputGesture, MainMenuInputContext.Gestures gestures)
    {
        TrySelectElement(SelectedElement.SelectionLeft);
    }

    void SelectRight(InputGesture inputGesture, MainMenuInputContext.Gestures gestures)
    {
        TrySelectElement(SelectedElement.SelectionRight);
    }

    void TrySelectElement(SelectableUIElement element)
    {
        // Gestures are ignored while this component is disabled or the input context is invalid.
        if (enabled && _inputContext.IsValid)
        {
            if (SelectedElement.IsSelected 
                && element != null
                    )
            {
                // When leaving the back button, the remembered mode is broadcast rather than the
                // target's mode.
                if (SelectedElement == BackButton && _lastModeElement != null) {
                    // Handle custom back button  
                    LTGame.Broadcast(new GameModeSelectedSignal(_lastModeElement.Mode));
                }
                else {
                    // A target without CalendarCoverGameMode produces no broadcast.
                    var calElem = element.GetComponent<CalendarCoverGameMode>();
                    if (calElem != null) {
                        LTGame.Broadcast(new GameModeSelectedSignal(calElem.Mode));
                    }
                }
            }

            if (element != null && element == BackButton) {
                // The current mode element is remembered before the switch; it is null when the
                // current element is not a mode element.
                _lastModeElement = SelectedElement.GetComponent<CalendarCoverGameMode>();
                SelectedElement = BackButton;
            }
        }
    }
}
