using InControl;
using ZenriVik.UI;
using UnityEngine;

/// <summary>
/// The title screen: shows the game's logo until a key or button is pressed, then moves on to the fridge ("Community").
/// </summary>
public class TitleScreenActivity : MainMenuUIState
{
  public float TransitionDuration = 1.0f;
  private bool m_transitioning = false;

  protected override void OnEnter() {
    base.OnEnter();
    m_transitioning = false;
    if (!Menu.Camera.IsTransitioningTo(MainMenuCameraController.Views.Logo)) {
      Menu.Camera.TransitionTo(MainMenuCameraController.Views.Logo, TransitionDuration);
    }
  }

  protected override void OnExecute() {
    base.OnExecute();

    var keyboard = Input.anyKeyDown && !Input.GetKeyDown(KeyCode.Escape);
    var controller = InputManager.ActiveDevice.AnyButton && !InputManager.ActiveDevice.MenuWasPressed;

    if (!m_transitioning && (keyboard || controller)) {
      m_transitioning = true;
      Menu.Camera.AttemptTransition("title-community", OnTransitionedToCommunity);
    }
  }

  private void OnTransitionedToCommunity() {
    if (!IsActive) {
      return;
    }
    GotoState(MainMenuStates.Community);
  }
}
