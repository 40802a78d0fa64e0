using ZenriVik;
using ZenriVik.MainMenu.Signals;
using UnityEngine;

/// <summary>
/// The back arrow of the level-select calendar: a click returns to the mode select.
/// </summary>
[RequireComponent(typeof(UserInputInterface))]
public class BackArrowInteraction : SelectableMagnet
{
	UserInputInterface _input;

	protected override void HandleMouseDown()
	{
		if (_input.Context<MainMenuInputContext>().IsValid)
		{
			LTGame.Broadcast(new ViewModeSelect());
		}
	}

	void Awake()
	{
		gameObject.EnsureComponent(ref _input);
	}
}
