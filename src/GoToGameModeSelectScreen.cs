/*
 * Clicking this object broadcasts ViewModeSelect while the main-menu input context is valid; the
 * community and level-select states react to it.
 */
using ZenriVik;
using ZenriVik.MainMenu.Signals;
using UnityEngine;

public class GoToGameModeSelectScreen : MonoBehaviour
{
  UserInputInterface _input;

  public void OnMouseDown() {
    if (_input.Context<MainMenuInputContext>().IsValid) {
      LTGame.Broadcast (new ViewModeSelect ());
    }
  }

  void Awake() {
    gameObject.EnsureComponent(ref _input);
  }
}
