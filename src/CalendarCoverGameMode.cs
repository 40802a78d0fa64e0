/*
 * Broadcasts that a calendar cover game mode was hovered or clicked, but only while the component
 * is enabled and the main menu input context is valid. These mouse callbacks need a collider on
 * the object.
 */
using UnityEngine;
using Engine.Input;
using ZenriVik;

[RequireComponent(typeof(UserInputInterface))]
public class CalendarCoverGameMode : MonoBehaviour{
	public LTGameMode Mode;
	public SelectableUIElement UI;
	private UserInputInterface _input;
	private MainMenuInputContext _inputContext;
	
	void OnEnable()
	{
		gameObject.EnsureComponent(ref _input);
		_inputContext = _input.Context<MainMenuInputContext>();
	}	

	void OnMouseEnter()
	{
		if(enabled && _inputContext.IsValid)
			LTGame.Broadcast (new GameModeSelectedSignal(Mode));
	}

	void OnMouseDown()
	{
		if(enabled && _inputContext.IsValid)
			LTGame.Broadcast (new GameModeClickedSignal(Mode));
	}
}
