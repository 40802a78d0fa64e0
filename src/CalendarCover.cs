/*
 * Opens and closes the calendar cover through an animator flag. It keeps at most one of its game
 * mode entries marked selected, and that is the entry for the active mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class CalendarCover : MonoBehaviour{
	[SerializeField] private Animator _animator;
	
	private LTGameMode _activeModeType = LTGameMode.Undefined;
	private CalendarCoverGameMode _activeMode;
	
	[ExposedMethod("Open")]
	public string TestOpen = "Open";
	[ExposedMethod("Close")]
	public string TestClose = "Close";
	
	public List<CalendarCoverGameMode> GameModes = new List<CalendarCoverGameMode>();
	
	public LTGameMode ActiveMode
	{
		get{ return _activeModeType; }
		set{
			if(_activeModeType != value){
				_activeModeType = value;
				// A mode with no entry gives null, which clears the highlight.
				ActiveModeUI = GetModeUI(_activeModeType);
			}			
		}
	}
	
	public CalendarCoverGameMode ActiveModeUI
	{
		get{ return _activeMode; }
		private set{
			// Clears the old entry's flag before setting the new one, and entries are compared by
			// reference.
			if(_activeMode != value){
				
				if(_activeMode != null){
					_activeMode.UI.IsSelected = false;
				}
				_activeMode = value;
				if(_activeMode != null){
					_activeMode.UI.IsSelected = true;
				}
			}			
		}
	}
	
	public CalendarCoverGameMode GetModeUI(LTGameMode mode)
	{
		// Skips null list slots and returns the first match, or null if none matches.
		return GameModes.Find(
			x => (x != null && x.Mode == mode));
	}
	
	
	public void Open()
	{
		_animator.SetBool("IsOpen",true);
	}
	
	public void Close()
	{
		_animator.SetBool("IsOpen",false);
	}
}
