/*
 * Clicking this object while the main-menu input context is valid opens mode selection once the
 * tutorial is completed, and starts the tutorial before that.
 */
using ZenriVik;
using ZenriVik.MainMenu.Signals;
using UnityEngine;

public class GoToCalendarInteraction : MonoBehaviour
{
  UserInputInterface _input;

  void OnMouseDown()
  {
    if (_input.Context<MainMenuInputContext>().IsValid) {
      if (LTProgress.HasTutorialBeenCompleted) {
        LTGame.Broadcast(new ViewModeSelect());
      }
      else {
        LTGame.Broadcast(new StartTutorialSignal());
      }
    }
  }

  void Awake() {
    gameObject.EnsureComponent(ref _input);
  }
}
