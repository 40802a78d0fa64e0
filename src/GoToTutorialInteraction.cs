/*
 * A magnet whose click, delivered through the SelectableMagnet HandleMouseDown override,
 * broadcasts StartTutorialSignal when the main-menu input context is valid.
 */
using ZenriVik;
using ZenriVik.MainMenu.Signals;
using UnityEngine;

public class GoToTutorialInteraction : SelectableMagnet
{
  UserInputInterface _input;

  protected override void HandleMouseDown() {
    if (_input.Context<MainMenuInputContext>().IsValid) {
      LTGame.Broadcast (new StartTutorialSignal());
    }
  }

  void Awake() {
    gameObject.EnsureComponent(ref _input);
  }
}
