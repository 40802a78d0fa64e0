/*
 * Clicking this object broadcasts ViewCreditsSignal while the main-menu input context is valid;
 * the community screen turns that into the credits camera transition.
 */
using ZenriVik;
using ZenriVik.MainMenu.Signals;
using UnityEngine;

[RequireComponent(typeof(UserInputInterface))]
public class CreditsNavigationInteraction : MonoBehaviour
{
    UserInputInterface _input;

    void OnMouseDown() {
      if (_input.Context<MainMenuInputContext>().IsValid) {
        LTGame.Broadcast (new ViewCreditsSignal ());
      }
		}

    void Awake() {
      gameObject.EnsureComponent(ref _input);
    }
}
