/*
 * Waits on the level inspect screen for the Back gesture, then asks the menu camera for the move
 * back to the calendar, and changes state once the camera reports that it has arrived.
 */
using ZenriVik.UI;
using UnityEngine;

/// <summary>
/// A close look at the selected calendar day; Back returns to the level select calendar.
/// </summary>
public class LevelInspectScreenActivity : MainMenuUIState
{
  private bool m_transitioning = false;
  private UserInputInterface _input;

  protected override void OnInit() {
    base.OnInit();
    gameObject.EnsureComponent(ref _input);
  }

  protected override void OnEnter() {
    base.OnEnter();
    m_transitioning = false;
  }

  protected override void OnExecute() {
    base.OnExecute();
    // The flag lets only the first Back press start a transition, and OnEnter clears it for the
    // next visit.
    if (!m_transitioning && _input.Context<MainMenuInputContext>().IsPerforming(MainMenuInputContext.Gestures.Back)) {
      m_transitioning = true;
      Menu.Camera.AttemptTransition("level-inspect-to-level-select", OnTransitionedToLevelSelect);
    }
  }

  private void OnTransitionedToLevelSelect() {
    // The camera can finish after this state has already been left, and then the callback must not
    // change the state.
    if (!IsActive) {
      return;
    }
    GotoState(MainMenuStates.LevelSelect);
  }
}
