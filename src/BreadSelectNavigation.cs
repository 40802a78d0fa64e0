/*
 * Cycles through a list of bread types when the main menu sends left and right gestures. It skips
 * any bread whose unlock mode has not been reached and broadcasts a selection signal for the bread
 * it lands on. Gesture handlers are registered on enable and removed on disable. The back gesture
 * broadcasts a request to view the community, while up, down and submit are accepted but do
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine.Input;
using ZenriVik;
using ZenriVik.MainMenu.Signals;

public class BreadSelectNavigation : MonoBehaviour {
	public List<SelectableBreadType> SelectableBreads;
	public SelectableBreadType SelectedBread;
	
	[Edit.ReadOnly]
	private SelectableUIElement	_selectedElement;

	private UserInputInterface _input;
	private CalendarCoverGameMode _lastModeElement;
	private MainMenuInputContext _inputContext;
	
	/// <summary>
	/// Keeps the IsSelected flag on one element at most. The old element is cleared before the new
	/// one is flagged, and assigning the same element does nothing.
	/// </summary>
	public SelectableUIElement SelectedElement
	{
		get{ return _selectedElement; }
		set{
			if(_selectedElement != value)
			{
				if(_selectedElement != null)
				{
					_selectedElement.IsSelected = false;
				}
				
				_selectedElement = value;

				if(_selectedElement != null)
				{
					_selectedElement.IsSelected = true;
				}
			}
		}
	}

	void OnEnable()
	{
		// Adds the input interface if the object lacks one, so the context lookup below has
		// something to query.
		gameObject.EnsureComponent(ref _input);
		_inputContext = _input.Context<MainMenuInputContext>();
		_inputContext.ListenForGesture(MainMenuInputContext.Gestures.SelectUp, OnSelectUp);
		_inputContext.ListenForGesture(MainMenuInputContext.Gestures.SelectDown, SelectDown);
		_inputContext.ListenForGesture(MainMenuInputContext.Gestures.SelectLeft, SelectLeft);
		_inputContext.ListenForGesture(MainMenuInputContext.Gestures.SelectRight, SelectRight);
		_inputContext.ListenForGesture(MainMenuInputContext.Gestures.Submit, OnSubmit);
		_inputContext.ListenForGesture(MainMenuInputContext.Gestures.Back, OnBack);				
	}
	
	void OnDisable()
	{
		// Removes the same six handlers that OnEnable registered, so a disabled object stops
		// reacting to gestures.
		_inputContext.UnListenForGesture(MainMenuInputContext.Gestures.SelectUp, OnSelectUp);
		_inputContext.UnListenForGesture(MainMenuInputContext.Gestures.SelectDown, SelectDown);
		_inputContext.UnListenForGesture(MainMenuInputContext.Gestures.SelectLeft, SelectLeft);
		_inputContext.UnListenForGesture(MainMenuInputContext.Gestures.SelectRight, SelectRight);
		_inputContext.UnListenForGesture(MainMenuInputContext.Gestures.Submit, OnSubmit);	
		_inputContext.UnListenForGesture(MainMenuInputContext.Gestures.Back, OnBack);		
	}
	
	void OnBack(InputGesture inputGesture, MainMenuInputContext.Gestures gestures)
	{
		LTGame.Broadcast(new ViewCommunity());
	}
	
	void OnSubmit(InputGesture inputGesture, MainMenuInputContext.Gestures gestures)
	{
	}
	
	void OnSelectUp(InputGesture inputGesture, MainMenuInputContext.Gestures gestures)
	{
	}
	
	void SelectDown(InputGesture inputGesture, MainMenuInputContext.Gestures gestures)
	{
	}
	
	
	/// <summary>
	/// Returns false without broadcasting when the bread's mode is still locked, which lets the
	/// cycling loops move past it.
	/// </summary>
	public bool	SelectBread(SelectableBreadType breadType)
	{		
		if(!LTProgress.HasUnlockedMode(breadType.UnlockMode))
			return false;
		
		LTGame.Broadcast(new BreadTypeSelectedSignal(breadType));	
		
		return true;
	}
	
	void SelectLeft(InputGesture inputGesture, MainMenuInputContext.Gestures gestures)
	{
		SelectLeft();
	}
	
	public void SelectLeft()
	{
		// Starts from the position of SelectedBread, which these loops read but do not change.
		var currentIndex = SelectableBreads.IndexOf(SelectedBread);
		var count = SelectableBreads.Count;

		var counter = 0;
		
		// Steps left with wraparound and stops at the first unlocked bread, trying at most count
		// breads. With four breads and index 0, the next index is (0 - 1 + 4) % 4 = 3.
		do {			
			currentIndex = ((currentIndex - 1) + count) % count;
			var bread = SelectableBreads[currentIndex];		
			if(SelectBread(bread))
				break;
			++counter;	
		}
		while(counter < count);
	}	
	void SelectRight(InputGesture inputGesture, MainMenuInputContext.Gestures gestures)
	{
		SelectRight();
	}
	
	public void SelectRight()
	{
		var currentIndex = SelectableBreads.IndexOf(SelectedBread);
		var count = SelectableBreads.Count;

		var counter = 0;
		
		do {
			// Steps right with wraparound, so index 3 of 4 becomes 0.
			currentIndex = (currentIndex + 1) % count;
			var bread = SelectableBreads[currentIndex];
			if(SelectBread(bread))
				break;
			++counter;	
		}
		while(counter < count);
	}
	private void TrySelectElement(SelectableUIElement element)
	{
		var breadType = element.GetComponent<SelectableBreadType>();
		if(breadType)
		{
			LTGame.Broadcast(new BreadTypeSelectedSignal(breadType));
		}
	}	
}
