/*
 * Loading state. Every frame with a key press asks the camera for a five-second move to the Logo
 * view, whose callback enters the Title state.
 */
using ZenriVik.UI;
using UnityEngine;

public class LoadingScreenActivity : MainMenuUIState
{
  protected override void OnEnter() {
    base.OnEnter();
  }

  protected override void OnExecute() {
    base.OnExecute();
    if (Input.anyKeyDown) {
      Menu.Camera.TransitionTo(MainMenuCameraController.Views.Logo, 5.0f, OnTransitionToLogo);
    }
  }

  private void OnTransitionToLogo() {
    GotoState(MainMenuStates.Title);
  }
}
