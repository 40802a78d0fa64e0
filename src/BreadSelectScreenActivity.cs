/*
 * Runs the main-menu state where the player picks a bread type. On init it makes sure input and
 * navigation components exist and registers handlers for three signals. A selected bread becomes
 * pending only if its unlock mode is unlocked; it is then copied into the navigation, the UI and
 * the game manager. Each frame, OnExecute moves the bread-select camera to the pending bread's
 * camera whenever no bread camera move is running. It also turns Back into the named level-select
 * transition and Submit into a start-level broadcast. The level-select state is entered only from
 * that transition's completion callback.
 */
using UnityEngine;
using ZenriVik.UI;
using Engine.Systems.FSM;
using ZenriVik.MainMenu.Signals;
using ZenriVik;

public class BreadSelectScreenActivity : MainMenuUIState
{
    [SerializeField]
    private BreadSelectUI _ui;

    public SelectableUIElement DefaultSelectable;

    SelectableBreadType PendingBread;
    /// <summary>
    /// Stops a second level-select transition from starting. It is cleared on init and on enter and
    /// set from AttemptTransition's result, so an unknown transition name leaves it false.
    /// </summary>
    bool m_isTransitioning;


    UserInputInterface _input;

    BreadSelectNavigation _navigation;

    protected override void OnInit()
    {
        m_isTransitioning = false;
        base.OnInit();
        gameObject.EnsureComponent(ref _input);
        gameObject.EnsureComponent(ref _navigation);

        AddSignalHandler<StartLevelSignal>(OnStartLevelRequested);
        AddSignalHandler<BreadTypeSelectedSignal>(OnBreadTypeSelected);
        AddSignalHandler<BreadSelectUI.BackFromBreadSelectionSignal>(OnLevelSelectRequested);
    }

    void OnBreadTypeSelected(IStateSignal stateSignal) {
        BreadTypeSelectedSignal breadTypeSelectedSignal = stateSignal as BreadTypeSelectedSignal;

        if (breadTypeSelectedSignal != null) {

            var bread = breadTypeSelectedSignal.Bread;

            // A locked bread is ignored entirely, so the previous pending bread and UI selection
            // stay as they were.
            if (LTProgress.HasUnlockedMode(bread.UnlockMode)) {
                PendingBread = bread;
                _navigation.SelectedBread = PendingBread;
                _ui.SelectedBread = PendingBread.BreadType;
                GameManager.Instance._selectedFreeRoamBreadType = bread.BreadType;
            }
        }
    }

    void OnStartLevelRequested(IStateSignal obj)
    {
        _ui.Active = false;
    }

    protected override void OnEnter()
    {
        _navigation.enabled = true;
        _ui.gameObject.SetActive(true);
        _ui.Active = true;

        // Each entry resets the free-roam bread to Wholemeal, so a bread chosen on an earlier
        // visit does not carry over until a new selection signal arrives.
        GameManager.Instance._selectedFreeRoamBreadType = BreadTypes.Wholemeal;

        m_isTransitioning = false;

        base.OnEnter();
    }

    protected override void OnExit()
    {
        base.OnExit();
        _navigation.enabled = false;
        _ui.Active = false;
    }
    protected override void OnExecute()
    {
        base.OnExecute();

        // Both a pending bread and an idle bread-select camera are needed; the bread is copied
        // into a local so the callback gets the bread that was current when the move started.
        if (PendingBread != null && !Menu.BreadSelectCameras.IsTransitioning) {
            var bread = PendingBread;
            if (Menu.BreadSelectCameras.TransitionTo(PendingBread.Camera, () => OnSelectedBreadChanged(bread))) {
            }
        }

        // Back takes the same path as the back signal; the handler never reads its argument, so
        // null is passed.
        if (_input.Context<MainMenuInputContext>().IsPerforming(MainMenuInputContext.Gestures.Back)) {
            OnLevelSelectRequested(null);
        }

        // Start level
        if(_input.Context<MainMenuInputContext>().IsPerforming(MainMenuInputContext.Gestures.Submit)) {
            LTGame.Broadcast(new StartLevelSignal(MainMenuState.SelectedVenue, MainMenuState.SelectedMode));
        }
    }

    void OnSelectedBreadChanged(SelectableBreadType bread) {
    }

    void OnLevelSelectRequested(IStateSignal stateSignal) {
        // The menu camera's blend and this state's own flag must both be idle, so repeated Back
        // presses during a move start nothing.
        if (!Menu.Camera.IsTransitioning && !m_isTransitioning) {

            Menu.CalendarController.CursorCurrentArea = CalendarController.UIArea.Weekdays;

            // The name must match a key registered in MainMenuCameraController.Awake; the UI is
            // deactivated even if the lookup fails.
            m_isTransitioning = Menu.Camera.AttemptTransition("bread-select-level-select", OnTransitionedToLevelSelect);
            _ui.Active = false;
        }
    }

    void OnTransitionedToLevelSelect()
    {
        // The state change waits for the camera to arrive, so the level-select state never starts
        // mid-blend.
        GotoState(MainMenuStates.LevelSelect);
    }
}
