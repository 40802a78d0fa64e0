/*
 * Builds the main menu state machine from four public UI states. Awake gives each state the LTGame
 * instance and the shared MainMenuData and registers it under its MainMenuStates id. Start runs
 * the machine and Update ticks it each frame. With _debug on, OnGUI prints the current state in a
 * 100×100 box at the top-left.
 */
using Engine.Systems.FSM;
using ZenriVik;
using ZenriVik.Input.Research.UserInput.Project.Scripts;
using ZenriVik.UI;
using UnityEngine;

public class MainOverlayFSM : MonoBehaviour
{
    public StateMachine<MainMenuStates, IState<MainMenuStates>> StateMachine
    {
        get
        {
            return m_gameStates;
        }
    }

    public MainMenuData Data;

    [SerializeField] bool _debug;

    public MainMenuUIState LoadingState;

    public MainMenuUIState LogoState;

    public MainMenuUIState CommunityState;

    public MainMenuUIState LevelSelectState;

    private readonly StateMachine<MainMenuStates, IState<MainMenuStates>> m_gameStates = new StateMachine<MainMenuStates, IState<MainMenuStates>>();

    private void Awake()
    {
        AddState(MainMenuStates.Loading, LoadingState);
        AddState(MainMenuStates.Title, LogoState);
        AddState(MainMenuStates.Community, CommunityState);
        AddState(MainMenuStates.LevelSelect, LevelSelectState);
    }

    private void AddState(MainMenuStates id, MainMenuUIState state)
    {
        // The game and menu references are set before registration, so a state already has them
        // when the machine first runs it.
        state.Game = LTGame.Instance;
        state.Menu = Data;

        m_gameStates.AddState(id, state);
    }

    private void Start()
    {
        // Unity calls Start after Awake, so all four states are registered before Run.
        m_gameStates.Run();
    }

    private void Update()
    {
        m_gameStates.Update();
    }

    private void OnGUI()
    {
        if (_debug)
        {
            GUI.TextField(new Rect(0f, 0f, 100f, 100f), m_gameStates.CurrentState.ToString());
        }
    }
}
