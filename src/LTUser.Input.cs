/*
 * Sets up the user's input when the object wakes. It chooses between a touch provider and a
 * keyboard-and-mouse provider and declares every input context with a predicate that says when
 * that context is active. The predicates read GameManager pause and level flags and the GameLogic
 * state machine.
 */
using UnityEngine;

using Engine;
using Engine.Input;
using Engine.Input.Devices;
using Engine.Input.Controls;
using ZenriVik;

public class LTUser : Engine.Core.User {
  protected override void Awake() {
    base.Awake();
    
    // Touch is installed first and passed to most contexts; the final line may swap the active
    // provider afterwards.
    TouchInputProvider provider = new TouchInputProvider();
    Input.Provider = provider;

    #region declare input contexts
    InputDeviceProvider deviceProvider;
    // A keyboard-and-mouse provider with a keyboard and mouse allocated; only the debug console
    // context gets it directly.
    var inputProvider = new Engine.Input.InputDeviceProvider();
    inputProvider.ControlScheme = Engine.Input.ControlSchemes.KeyboardAndMouse;
    deviceProvider = inputProvider;
    deviceProvider.AllocateDevice<IKeyboard>(InputDevices.Keyboard);
    deviceProvider.AllocateDevice<IMouse>(InputDevices.Mouse);
    
    Input.DeclareContext<GlobalInputContext>(new GlobalInputContext(provider));
    
    // Debug console and traversal input both turn on only while a level is in progress.
    Context.CriteriaPredicate debugControlsEnabled =
      () => { return GameManager.Instance.inGame; };
    Input.DeclareContext<DebugConsoleInputContext>
      (new DebugConsoleInputContext(deviceProvider, debugControlsEnabled));
      
    Context.CriteriaPredicate traversalEnabled = 
      () => { return GameManager.Instance.inGame; };
    var traversalKeyBindings = new TraversalKeyBindings();
    // Saved bindings fill the object before the context is built from it.
    ZenriVik.Preferences.LoadKeyBindings(ref traversalKeyBindings);
    var traversalContext = new TraversalInputContext(provider, traversalEnabled, traversalKeyBindings);
    // Later rebinding raises Changed, so the traversal context picks up new keys without being
    // rebuilt.
    traversalKeyBindings.Changed += traversalContext.UpdateBindings;
    Input.DeclareContext<TraversalInputContext>(traversalContext);

    // The main menu takes input only while the settings menu is closed; the next context covers
    // the case where it is open.
    Context.CriteriaPredicate mainMenuEnabled =
      () => { return LTGame.Instance.GameLogic != null && 
               LTGame.Instance.GameLogic.StateMachine.CurrentState == GameLogic.States.MainMenu &&
               !LTGame.Instance.MainSettingsMenu.IsOpen; };
    Input.DeclareContext<MainMenuInputContext>
      (new MainMenuInputContext(provider, mainMenuEnabled));
      
    // Also true on game-end screens, so end-of-level menus use the pause-menu input context.
    Context.CriteriaPredicate inMainMenuRelatedPausingStates =
      () => { return LTGame.Instance.GameLogic != null && (
               ( LTGame.Instance.GameLogic.StateMachine.CurrentState == GameLogic.States.MainMenu && LTGame.Instance.MainSettingsMenu.IsOpen )
               || LTGame.Instance.GameLogic.StateMachine.CurrentStateObject is GameEndState 
               || LTGame.Instance.GameLogic.StateMachine.CurrentStateObject is BaseGameEndState
            ); };
    Input.DeclareContext<MainPauseMenuInputContext>
      (new MainPauseMenuInputContext(provider, inMainMenuRelatedPausingStates));
    
    // True only in a play state while GameManager reports Paused, which lags one frame behind
    // UnpauseGame.
    Context.CriteriaPredicate inPlayStateAndPaused =
      () => { return LTGame.Instance.GameLogic != null && 
            LTGame.Instance.GameLogic.StateMachine.CurrentStateObject is BasePlayState && 
            GameManager.Instance.Paused; };
    Input.DeclareContext<PauseMenuInputContext>(
      new PauseMenuInputContext(provider, inPlayStateAndPaused)
    );

    Context.CriteriaPredicate alwaysEnabled =
      () => { return true; };
    Input.DeclareContext<KeyCustomisationInputContext>(
      new KeyCustomisationInputContext(provider, alwaysEnabled)
    );
    // Every preference except Touch makes keyboard and mouse the active provider.
    if (ZenriVik.Preferences.ControlScheme != ZenriVik.ControlSchemes.Touch) Input.Provider = deviceProvider;
      
    #endregion
  }
}
