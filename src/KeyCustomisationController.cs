/*
 * Turns the next key press into a new binding. While this component is enabled it listens to the
 * key-customisation keyboard context. If the view has a selected button, the handler sets that
 * button's traversal action to the pressed key, saves the bindings and clears the selection. The
 * public methods only forward selection and highlight requests to the view.
 */
using ZenriVik.Input.Research.UserInput.Project.Scripts;
using UnityEngine;

public class KeyCustomisationController : MonoBehaviour {

	[SerializeField] private CustomisableKeysUI _view;

	private UserInputInterface _userInput;
		
	public void SelectButton(CustomisableKeyBindingButton button)
	{
		_view.SelectedButton = button;
	}

	public void DeSelectButton(CustomisableKeyBindingButton button)
	{
		_view.SelectedButton = null;
	}

	public void HighlightButton(CustomisableKeyBindingButton button)
	{
		_view.HighlightedButton= button;
	}

	public void UnHighlightButton(CustomisableKeyBindingButton button)
	{
		_view.HighlightedButton = null;
	}

	private void OnEnable()
	{
		gameObject.EnsureComponent(ref _userInput);

		_userInput.Context<KeyCustomisationInputContext>().Keyboard.KeyPressed +=KeyboardOnKeyPressed;
	}

	private void OnDisable()
	{
		gameObject.EnsureComponent(ref _userInput);
		
		_userInput.Context<KeyCustomisationInputContext>().Keyboard.KeyPressed -=KeyboardOnKeyPressed;
	}

	private void KeyboardOnKeyPressed(KeyCode keyCode)
	{
		switch(keyCode)
		{
			// Escape, Return and KeypadEnter are ignored entirely: they never become bindings, and
			// the selection stays open.
			case KeyCode.Escape:
			case KeyCode.Return:
			case KeyCode.KeypadEnter:
				return;
			
			case KeyCode.Mouse0:
			case KeyCode.Mouse1:
			case KeyCode.Mouse2:
			case KeyCode.Mouse3:
			case KeyCode.Mouse4:
			case KeyCode.Mouse5:
			case KeyCode.Mouse6:
				if(_view != null && _view.SelectedButton != null)
				{
					// A mouse button keeps the existing binding; for example, clicking Mouse0
					// while the button is bound to Space saves Space again and still clears the
					// selection.
					keyCode = _view.SelectedButton.MappedKey;
				}
				break;
			
			default:
				break;
			
		}
		

		if(_view != null && _view.SelectedButton != null)
		{
			//perform the mapping
			var map =_userInput.Context<TraversalInputContext>().KeyboardBindings;
			map.SetBinding(_view.SelectedButton.TraversalAction,keyCode);
			map.Save();
			_view.SelectedButton.MappedKey = keyCode;
			// Goes through the view's setter, which deselects the button and plays its deselect
			// visuals.
			_view.SelectedButton = null;
		}
	}
}
