/*
 * Clicking this object broadcasts an ExitGame signal, but only while the main-menu input context
 * reports itself valid.
 */
using ZenriVik;
using ZenriVik.MainMenu.Signals;
using UnityEngine;

[RequireComponent(typeof(UserInputInterface))]
public class ExitGameInteraction : MonoBehaviour
{
	UserInputInterface _input;

	void OnMouseDown() {
	  if (_input.Context<MainMenuInputContext>().IsValid) {
			LTGame.Broadcast (new ExitGame ());
		}
	}

	void Awake() {
	  gameObject.EnsureComponent(ref _input);
	}
}
