/*
 * Credits screen state. It snaps the camera to the credits view on entry and returns to the
 * community screen on a ViewCommunity signal or the Back gesture, starting that camera move only
 * once per visit.
 */
using ZenriVik.MainMenu.Signals;
using ZenriVik.UI;
using UnityEngine;

public class CreditsScreenActivity : MainMenuUIState
{
  bool m_isTransitioning = false;
  UserInputInterface _input;

  protected override void OnInit() {
    base.OnInit();
    gameObject.EnsureComponent(ref _input);
    AddSignalHandler<ViewCommunity>(OnRequestedViewCommunity);
  }

  private void OnTransitionedToCommunity() {
    GotoState(MainMenuStates.Community);
  }

  private void OnRequestedViewCommunity(Engine.Systems.FSM.IStateSignal stateSignal) {
    if (!m_isTransitioning) {
      Menu.Camera.AttemptTransition("credits-community", OnTransitionedToCommunity);
      m_isTransitioning = true;
    }
  }

  protected override void OnEnter() {
    m_isTransitioning = false;
    base.OnEnter();
    Menu.Camera.JumpTo(MainMenuCameraController.Views.Credits);
  }

  protected override void OnExecute() {
    base.OnExecute();
    var context = _input.Context<MainMenuInputContext>();
    if (context.IsPerforming(MainMenuInputContext.Gestures.Back)) {
      // The handler ignores its argument, so the Back gesture reuses it with null.
      OnRequestedViewCommunity(null);
    }
  }
}
