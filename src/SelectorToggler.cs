/*
 * Shows the selector object while the pointer is over this object and hides it when the pointer
 * leaves, reacting only while the main-menu input context is valid.
 */
using ZenriVik;
using UnityEngine;

[RequireComponent(typeof(UserInputInterface))]
public class SelectorToggler : MonoBehaviour
{
	[SerializeField]
	private GameObject _selector;

  UserInputInterface _input;

  protected void Start() {
    if (_input.Context<MainMenuInputContext>().IsValid) {
      _selector.SetActive(false);
    }
  }

	protected void OnMouseEnter() {
    if (_input.Context<MainMenuInputContext>().IsValid) {
		  _selector.SetActive(true);
    }
	}

	protected void OnMouseExit() {
    if (_input.Context<MainMenuInputContext>().IsValid) {
		  _selector.SetActive(false);
    }
	}

  void Awake() {
    gameObject.EnsureComponent(ref _input);
    // Hidden in Awake regardless of the input context, so the selector starts hidden even if the
    // check in Start fails.
    _selector.SetActive(false);
  }
}
