/*
 * A magnet that, when clicked while the main-menu input context is valid, broadcasts
 * ShowSettingsMenu with DefaultOption as the option to open on.
 */
using ZenriVik;
using ZenriVik.MainMenu;
using UnityEngine;

[RequireComponent(typeof(UserInputInterface))]
public class OpenSettingsInteraction : SelectableMagnet
{
  public OverlayMenuOptions DefaultOption;
  UserInputInterface _input;

  protected override void HandleMouseDown() {
    if (_input.Context<MainMenuInputContext>().IsValid) {
      LTGame.Broadcast(new ShowSettingsMenu(DefaultOption));
    }
  }

  void Awake() {
    gameObject.EnsureComponent(ref _input);
  }
}
