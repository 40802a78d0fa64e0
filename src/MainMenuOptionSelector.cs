/*
 * Links pointer and Submit input to one menu option. Hovering broadcasts SelectMenuOptionSignal
 * for the option, and in the Community state a Submit gesture on the highlighted option replays a
 * mouse click.
 */
using InControl;
using ZenriVik;
using ZenriVik.MainMenu.Signals;
using UnityEngine;

[RequireComponent(typeof(UserInputInterface))]
public class MainMenuOptionSelector : MonoBehaviour
{
  public MainMenuOption Option;
  UserInputInterface _input;

	private void OnEnable() {
	}

	protected void OnMouseEnter() {
    if (_input.Context<MainMenuInputContext>().IsValid) {
      LTGame.Broadcast(new SelectMenuOptionSignal(Option));
    }
	}

	void Update() {
    if (LTGame.MainMenuLogic.StateMachine.CurrentState == ZenriVik.UI.MainMenuStates.Community &&
        _input.Context<MainMenuInputContext>().IsPerforming(MainMenuInputContext.Gestures.Submit) &&
        Option.Select) {
		  // SendMessage calls OnMouseDown on every component of this GameObject, so the
		  // interaction components' click handlers run as if the object were clicked.
		  SendMessage("OnMouseDown");
		}
	}

  void Awake() {
    gameObject.EnsureComponent(ref _input);
  }
}
