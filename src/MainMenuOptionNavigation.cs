/*
 * Handles directional input for the main-menu option list, but only while the menu state machine
 * is in the Community state. Each frame, while the EventSystem has a selected object, the up and
 * down gestures (stick or D-pad) move the option UI's selection. Left and right are honoured only
 * when one of the special magnet objects is active. Awake caches the input context, initializes
 * the option UI and starts a coroutine. That coroutine waits for progress to load and then sets
 * which magnet objects are visible.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using Engine.Input;
using ZenriVik;
using UnityEngine.UI;
using ZenriVik.UI;

[RequireComponent(typeof(UserInputInterface))]
public class MainMenuOptionNavigation : MonoBehaviour {
    [SerializeField] private MainMenuOptionUI _optionUI;
    [SerializeField] private GameObject _may4thMagnet;
    [SerializeField] private GameObject _may4thLockedMagnet;
    [SerializeField] private GameObject _tf2Magnet;
    [SerializeField] private GameObject _tf2LockedMagnet;
    
    private UserInputInterface _input;
    private MainMenuInputContext m_inputContext;

    private void Update()
    {
        NavigateByDPad();
    }

    static void SelectIfOptionAvailable(EventSystem eventSystem, Selectable option) {
        if (option != null) {
            eventSystem.SetSelectedGameObject(option.gameObject);
            
        }
    }

    private void NavigateByDPad()
    {
        if (LTGame.MainMenuLogic.StateMachine.CurrentState != MainMenuStates.Community)
            return;

        var es = EventSystem.current;

        // Navigation does nothing while the EventSystem has no selected object.
        if (es.currentSelectedGameObject != null) {
            var current = es.currentSelectedGameObject.GetComponent<Selectable>();


            // Up and down are checked independently, so if both fire in one frame the selection
            // moves back and then forward.
            if (m_inputContext.IsPerforming(MainMenuInputContext.Gestures.SelectUp) || m_inputContext.IsPerforming(MainMenuInputContext.Gestures.DPadUp)) {
                _optionUI.SelectPrevious();
            }

            if (m_inputContext.IsPerforming(MainMenuInputContext.Gestures.SelectDown) || m_inputContext.IsPerforming(MainMenuInputContext.Gestures.DPadDown)) {
                _optionUI.SelectNext();
            }

            // Horizontal moves are allowed only while a special magnet is shown, because those
            // options sit beside the main column.
            if (_may4thMagnet.activeSelf || _tf2Magnet.activeSelf) {
                if (m_inputContext.IsPerforming(MainMenuInputContext.Gestures.SelectLeft) || m_inputContext.IsPerforming(MainMenuInputContext.Gestures.DPadLeft)) {
                    _optionUI.SelectLeft();
                }

                if (m_inputContext.IsPerforming(MainMenuInputContext.Gestures.SelectRight) || m_inputContext.IsPerforming(MainMenuInputContext.Gestures.DPadRight)) {
                    _optionUI.SelectRight();
                }
            }
        }
    }

    private IEnumerator EnableMay4MagnetIfUnlocked() {

        // Polls once per frame until progress data is loaded, because the unlock check below reads
        // it.
        while (!LTProgress.IsLoaded)
        {
            yield return null;
        }

        // The May 4th pair is always hidden. Exactly one of the Tf2 pair is shown: the unlocked
        // magnet if IsMay4thLevelUnlocked is true, otherwise the locked one.
        _may4thMagnet.SetActive(false);
        _may4thLockedMagnet.SetActive(false);
        _tf2Magnet.SetActive(LTProgress.IsMay4thLevelUnlocked());
        _tf2LockedMagnet.SetActive(!LTProgress.IsMay4thLevelUnlocked());
    }

    private void Awake() {
        gameObject.EnsureComponent(ref _input);
        m_inputContext = _input.Context<MainMenuInputContext>();

        // EnsureInitialized fills its dictionary with Add, so it must run once per option UI; a
        // second call throws on duplicate keys.
        _optionUI.EnsureInitialized();
        StartCoroutine(EnableMay4MagnetIfUnlocked());
    }
}
