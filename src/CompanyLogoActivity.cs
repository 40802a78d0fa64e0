/*
 * Opening company-logo state. It snaps the camera to the logo view, then leaves for the title
 * either after AutoTransitionDelay seconds or on the first key or controller press, whichever
 * comes first. Meanwhile OnExecute ramps in the dolly-zoom camera over ZoomOutDuration.
 */
using Engine.Messaging;
using InControl;
using ZenriVik;
using ZenriVik.UI;
using UnityEngine;

public class CompanyLogoActivity : MainMenuUIState
{
  [SerializeField]
  private DollyZoomCameraModifier _titleScreenDollyCamera = null;

  public float AutoTransitionDelay = 5.0f;
  public float TransitionDuration = 1.0f;
  public float ZoomOutDuration = 3.0f;
  private bool m_transitioning = false;
  private float m_duration = 0;

  protected override void OnEnter() {
    base.OnEnter();
    m_duration = 0.0f;
    m_transitioning = false;
    Menu.Camera.TransitionTo(MainMenuCameraController.Views.CompanyLogo, 0.0f);
    Invoke("TransitionToGameLogo", AutoTransitionDelay);
  }

  protected override void OnExecute() {
    base.OnExecute();

    // Escape and the controller Menu button are left out, so neither of them skips the logo.
    var keyboard = Input.anyKeyDown && !Input.GetKeyDown(KeyCode.Escape);
    var controller = InputManager.ActiveDevice.AnyButton && !InputManager.ActiveDevice.MenuWasPressed;

    if (!m_transitioning) {
      if (keyboard || controller) {
        TransitionToGameLogo();
      }
    }

    m_duration += Time.deltaTime;

    // Linear ramp clamped to 0..1: with ZoomOutDuration 3, the contribution is 0.5 after 1.5 s and
    // stays at 1 from 3 s on.
    var contribution = Mathf.Clamp01(m_duration / ZoomOutDuration);
    _titleScreenDollyCamera.Contribution = contribution;
  }

  private void OnTransitionedToGameLogo() {
    // The camera callback can arrive after this state has been left; in that case it does nothing.
    if (!IsActive) {
      return;
    }
    GotoState(MainMenuStates.Title);
  }

  private void TransitionToGameLogo() {
    // Both the timed Invoke and a key press reach this method; the flag lets only the first one
    // start the transition.
    if(m_transitioning) {
      return;
    }
    m_transitioning = true;
    Menu.Camera.AttemptTransition("game-logo", OnTransitionedToGameLogo);
  }
}
