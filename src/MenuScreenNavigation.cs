/*
 * Drives main-menu gamepad navigation each frame whenever m_mainMenuContext reports valid; that
 * context is built around a check of whether the game state machine is in the MainMenu state.
 * Update moves the EventSystem selection according to direction gestures read from
 * MainMenuInputContext. Then, if the selected object has an OverlayMenuButton, it pushes that
 * button's option to the MainMenuOverlayController so the overlay follows focus.
 */
using ZenriVik.LT;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;
using ZenriVik.MainMenu.Context; 
 
public class MenuScreenNavigation : MonoBehaviour
{
    [SerializeField]
    private MainMenuOverlayController _controller;

    [SerializeField]
    protected Selectable DefaultSelectableOption;

    [SerializeField]
    private InputInterface _input;
    private MainMenuInputContext m_inputContext;
    private Context m_mainMenuContext;
    public void Init()
    {
    }

    /// <summary>
    /// Leaves the selection unchanged when there is no neighbour in that direction, so pressing
    /// toward an edge does nothing.
    /// </summary>
    static void SelectIfOptionAvailable(EventSystem eventSystem, Selectable option)
    {
        if (option != null)
        {
            eventSystem.SetSelectedGameObject(option.gameObject);
        }
    }

    void NavigateByDPad()
    {
        EventSystem eventSystem = EventSystem.current;
        if(!eventSystem)
        {
            return;
        }

        if (eventSystem.currentSelectedGameObject != null)
        {
            var selectable = eventSystem.currentSelectedGameObject.GetComponent<Selectable>();
            // These four checks are independent ifs that all start from the same originally
            // selected item. If several directions fire in one frame, the last one with a
            // neighbour decides the final selection.
            if (m_inputContext.IsPerforming(MainMenuInputContext.Gestures.SelectUp))
            {
                SelectIfOptionAvailable(eventSystem, selectable.FindSelectableOnUp());
            }
            if (m_inputContext.IsPerforming(MainMenuInputContext.Gestures.SelectDown))
            {
                SelectIfOptionAvailable(eventSystem, selectable.FindSelectableOnDown());
            }
            if (m_inputContext.IsPerforming(MainMenuInputContext.Gestures.SelectLeft))
            {
                SelectIfOptionAvailable(eventSystem, selectable.FindSelectableOnLeft());
            }
            if (m_inputContext.IsPerforming(MainMenuInputContext.Gestures.SelectRight))
            {
                SelectIfOptionAvailable(eventSystem, selectable.FindSelectableOnRight());
            }
        }
        else if (m_inputContext.IsPerformingAny(
            MainMenuInputContext.Gestures.SelectUp, MainMenuInputContext.Gestures.SelectDown, MainMenuInputContext.Gestures.SelectLeft, MainMenuInputContext.Gestures.SelectRight))
        {
            // Nothing selected?  DPad should force selection
            eventSystem.SetSelectedGameObject(DefaultSelectableOption.gameObject);
        }
    }

    void Awake()
    {
        m_inputContext = _input.Context<MainMenuInputContext>();
        m_mainMenuContext = new Context(() => ZenriVik.LTGame.Instance.GameLogic.StateMachine.CurrentState != GameLogic.States.MainMenu);
    }

    void Update()
    {
        if (!m_mainMenuContext.IsValid)
        {
            return;
        }

        NavigateByDPad();

        // NavigateByDPad already stops when there is no EventSystem; this guard repeats that check
        // for the selection lookup below.
        if (!EventSystem.current)
        {
            return;
        }

        if (EventSystem.current.currentSelectedGameObject != null)
        {
            Selectable selectedEvent = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>();
            if (selectedEvent != null)
            {
                //check overlay menu button
                OverlayMenuButton overlayBtn = selectedEvent.GetComponent<OverlayMenuButton>();
                if (overlayBtn != null && _controller != null)
                {
                    _controller.Selection = overlayBtn.Option;
                }
            }
        }

    }
}
