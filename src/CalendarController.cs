/*
 * Builds and drives the calendar page of the main menu. For the selected game mode, it creates one
 * day UI for each weekday that has a venue, tracks which day is selected and moves that selection
 * with directional input. Changing the game mode or loading progress rebuilds the page, and the
 * old page and the day lookup are cleared first. Selection changes go through the SelectedDay
 * setter, which keeps the highlight state of the day UIs in step. Submit, back and mode tab
 * changes are not handled here; they are broadcast as signals.
 */
using Engine.Input;
using Engine.Utilities;
using ZenriVik;
using ZenriVik.MainMenu.Signals;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CalendarController : MonoBehaviour
{
	private UIArea _cursorCurrentArea;

	private CalendarWeekdays _selectedDay;
	
	private LTGameMode _selectedGameMode;
	
	[SerializeField] private CalendarCover CalendarCover;

	[SerializeField] private Transform _calendarPagePlane;
	[SerializeField] private Transform _breadDisplayPosition;
	

	[SerializeField] private GameObject _calendarPagePrefab;
	[SerializeField] private GameObject _storyModeDayUiPrefab;
	[SerializeField] private GameObject _freeRoamModeDayUiPrefab;
	[SerializeField] private GameObject _cheeseHuntModeDayUiPrefab;
	[SerializeField] private GameObject _newLevelParticle;
	[SerializeField] private Sprite _kitchenScreenshot;
	[SerializeField] private Sprite _loungeScreenshot;
	[SerializeField] private Sprite _bedroomScreenshot;
	[SerializeField] private Sprite _bathroomScreenshot;
	[SerializeField] private Sprite _garageScreenshot;
	[SerializeField] private Sprite _gardenScreenshot;
	[SerializeField] private Sprite _petrolStationScreenshot;	
	[SerializeField] private Sprite _epilogueScreenshot;

	[SerializeField] private PositionTweener _introTweener;
	[SerializeField] private PositionTweener _hideTabsTweener;
    
	private GameObject _currentCalendarPage;

	private CalendarTabsController _tabs;
	private BreadSelectionMenuController _breadTypes;

    public Transform LevelInspectTargetTransform;

    public BreadPreviewUI BreadTypePreview;

	private BackArrowInteraction _backArrow;

	/// <summary>
	/// Maps each weekday to the UI created for it on the current page, and is emptied whenever the
	/// page is replaced.
	/// </summary>
	private readonly Dictionary<CalendarWeekdays, InteractableCalendarDayUI> _dayUIs = 
		new Dictionary<CalendarWeekdays, InteractableCalendarDayUI>();
    
    /// <summary>
    /// Guards the tab tweens so each one plays only on a real change between shown and hidden.
    /// </summary>
    private bool _showingTabs;

	public Transform CalendarPagePlane
	{
		get { return _calendarPagePlane; }
	}

	public InteractableCalendarDayUI DayUIByWeekday(CalendarWeekdays day)
	{
		InteractableCalendarDayUI ui;
		// Returns null for days that have no UI on the current page.
		return _dayUIs.TryGetValue(day, out ui) ? ui : null;
	}

	public List<InteractableCalendarDayUI> DayUIs()
	{
	    return _dayUIs.Values.ToList();
	}
	
	public void RevealTabs()
    {
        if (_showingTabs) return;
        
        _showingTabs = true;
        
        _introTweener.PlayTween(); 
    }

    public void HideTabs()
    {
        if (!_showingTabs) return;
        
        _showingTabs = false;        
        
        _hideTabsTweener.PlayTween();
    }

    // Use this for initialization
	public void Start ()
	{
		// Subscribed here and removed in OnDestroy, so the page rebuilds whenever progress
		// finishes loading.
		LTProgress.Loaded += OnProgressLoaded;
		CloseCalendarCover();
		
		_tabs = GetComponentInChildren<CalendarTabsController>();

		CursorCurrentArea = UIArea.Weekdays;
		// Builds the first page through the setter, provided Story counts as unlocked, because the
		// setter rebuilds whenever no page exists yet.
		SelectedGameMode = LTGameMode.Story;

		RefreshCalendarCover();
	}
	
	protected void OnDestroy()
	{
		LTProgress.Loaded -= OnProgressLoaded;	
	}

    void OnProgressLoaded()
    {   
        // this is done to give the "next level locked" logic a chance to update
        Invoke("PopulateCalendar", 0.1f);
    }

    /// <summary>
    /// Rebuilds the calendar right away, then again shortly after the connection error reports that
    /// it is resolved.
    /// </summary>
    void OnSteamDisconnected(SteamConnectionError steamConnectionError)
    {
        steamConnectionError.Resolved += OnSteamConnectionRestored;

        PopulateCalendar();
    }

    void OnSteamConnectionRestored(IError error)
    {
        Invoke("PopulateCalendar", 0.1f);
        
    }
    
    public LTGameMode SelectedGameMode {
		get {
			return _selectedGameMode;
		}
		set {
		    // Locked modes are ignored outright, and the current mode and page stay in place.
		    if (!LTProgress.HasUnlockedMode(value)) return;
            
            // The null-page check lets the first assignment build a page even if the value equals
            // the current mode.
            if (_selectedGameMode != value || _currentCalendarPage == null)
            {
                _selectedGameMode = value;

				if (BreadTypePreview != null)
					BreadTypePreview.SelectedGameMode = value;

                PopulateCalendar();
            }
		}
	}

	public void PopulateCalendar()
	{
		// Nothing is built before progress has loaded, and OnProgressLoaded calls back here once
		// it has.
		if(!LTProgress.IsLoaded)
			return;
		
		CreateAndPopulateCalendarPage();
		CursorCurrentArea = UIArea.Weekdays;

		RefreshCalendarCover();
	}

	void RefreshCalendarCover()
	{
	    foreach (var mode in CalendarCover.GameModes)
	    {
	        mode.UI.IsLocked = !LTProgress.HasUnlockedMode(mode.Mode);
	    }
	}

    public static GameObject InstantiateAndParentWithDefaultTransformTo(GameObject prefab, Transform parent)
    {
        if (prefab != null)
        {
            // Resets local scale, rotation and position after parenting so the instance sits
            // exactly at the parent's origin. A null prefab returns null instead.
            var instance = Instantiate(prefab);
            var instanceTransform = instance.transform;
            instanceTransform.parent = parent;
            instanceTransform.localScale = Vector3.one;
            instanceTransform.localRotation = Quaternion.identity;
            instanceTransform.localPosition = Vector3.zero;
            return instance;
        }

        return null;
    }

	void CreateAndPopulateCalendarPage()
	{
		// Clears the old page and the day lookup first, so the Add calls below do not meet keys
		// from a previous page.
		RemoveCurrentPage();    

		_currentCalendarPage = InstantiateAndParentWithDefaultTransformTo(_calendarPagePrefab, _calendarPagePlane.transform);

		var page = _currentCalendarPage.GetComponent<CalendarPage>();

		var allWeekdays = (CalendarWeekdays[])Enum.GetValues(typeof(CalendarWeekdays));

		// Every day on the page uses the one day UI prefab configured for the selected mode.
		var dayUIPrefab = LTGame.Instance.GameModes[_selectedGameMode].DayUI;
		
		foreach(var day in allWeekdays)
		{
			// NextMonday appears only in story mode.
			if(day == CalendarWeekdays.NextMonday && _selectedGameMode != LTGameMode.Story)
			{
				continue;
			}
			try {
				var venue = LTProgress.GetLTVenueFromDay(day, _selectedGameMode);
				
				// The first day without a venue ends the loop, so later days get no UI either.
				if (!venue.HasValue)
				{
					break;
				}

				var ui = InstantiateAndParentWithDefaultTransformTo(dayUIPrefab.gameObject, page.GetParentTransformForDay(day));

				var dayUi = ui.GetComponent<InteractableCalendarDayUI>();

                dayUi.Initialize(_selectedGameMode, day, venue.Value, GetVenueScreenshot(venue.Value));

                _dayUIs.Add(day, dayUi);
            }
            catch (Exception ex)
            {
                // Logs the failure, such as a venue without a screenshot, then rethrows, so days
                // after the failing one get no UI.
                Debug.LogException(ex);
                throw;
            }
        }
        // Set directly rather than through SelectedDay, so no day UI receives OnDeselected or
        // OnSelected for this reset.
        _selectedDay = CalendarWeekdays.Undefined;
    }

	void RemoveCurrentPage()
	{
		foreach(var day in _dayUIs)
		{
			// Lets each day UI react before the lookup forgets it.
			day.Value.OnCalendarPageReplace();
		}
		_dayUIs.Clear();

		if(_currentCalendarPage != null)
		{
			Destroy(_currentCalendarPage);
		}		
	}

	Sprite GetVenueScreenshot(LTVenue venue)
	{
	    switch (venue)
	    {
	        case LTVenue.Kitchen:
	            return _kitchenScreenshot;
            case LTVenue.Lounge:
	            return _loungeScreenshot;
            case LTVenue.Bedroom:
	            return _bedroomScreenshot;
            case LTVenue.Bathroom:
	            return _bathroomScreenshot;
            case LTVenue.Garage:
	            return _garageScreenshot;
            case LTVenue.Garden:
	            return _gardenScreenshot;
            case LTVenue.PetrolStation:
	            return _petrolStationScreenshot;
			case LTVenue.Epilogue:
				return _epilogueScreenshot;
            default:
	            // Unmapped venues throw, and during page creation the error is logged and
	            // rethrown.
	            throw new Exception("Missing screenshot for venue " + venue);
	    }
	}
    
	public CalendarWeekdays GetWeekdayFromUI(InteractableCalendarDayUI ui)
	{
	    // First throws if the UI is not on the current page.
	    var pair = _dayUIs.First(dayUI => dayUI.Value == ui);

        return pair.Key;
    }

	public InteractableCalendarDayUI SelectedDayUI {
		get {
			return DayUIByWeekday(_selectedDay);
		}
	}
	
	public CalendarWeekdays	SelectedDay{
		get { return _selectedDay; }
		set{
		    // Looks up the venue for the new day in the current mode. Undefined has no venue, so
		    // it counts as locked.
		    var levelForDay = value == CalendarWeekdays.Undefined ? (LTVenue?)null : LTProgress.GetLTVenueFromDay(value, SelectedGameMode);
            var isLevelUnlocked = levelForDay.HasValue && LTProgress.IsLevelUnlocked(levelForDay.Value, SelectedGameMode);

            bool selectedDayIsNotAlreadySelected = true;
            
            if(_selectedDay != value && selectedDayIsNotAlreadySelected)
			{
                InteractableCalendarDayUI day;
				// Tells the previously selected day that it lost focus, if that day has a UI.
				if(_dayUIs.TryGetValue(_selectedDay, out day))
				{
					_dayUIs[_selectedDay].OnDeselected();
				}
				
				_selectedDay = value;
				// Also kept in a static field, which outlives this instance.
				_persistentSelectedDay = value;

				// A locked day still becomes the selected day, but its UI is not told it is
				// selected.
				if(isLevelUnlocked && _dayUIs.TryGetValue(_selectedDay, out day))
				{
					_dayUIs[_selectedDay].OnSelected();
				}
			}
			// Runs even when the day did not change, so any selection attempt returns the cursor
			// to the weekdays.
			CursorCurrentArea = UIArea.Weekdays;
		}
	}
	public static CalendarWeekdays _persistentSelectedDay;

	public UIArea CursorCurrentArea{
		get{ return _cursorCurrentArea; }
		set{ _cursorCurrentArea = value;}
	}
	
	public SelectableUIElement CalendarCoverActiveUI{
		get{ return CalendarCover.ActiveModeUI.UI; }
	}

	public void SelectLeftMode()
	{
		// Only broadcasts the clicked tab, and SelectedGameMode is not changed here.
		var tab = _tabs.GetTabToTheLeftOf(_selectedGameMode);
		_tabs.HideNewUnlockParticle(tab);
		LTGame.Broadcast(new GameModeClickedSignal(tab));	      
	}

	public void SelectRightMode()
	{
		var tab = _tabs.GetTabToTheRightOf(_selectedGameMode);
		_tabs.HideNewUnlockParticle(tab);
		LTGame.Broadcast(new GameModeClickedSignal(tab));
	}

	public void SelectRight()
	{
	    // The BreadTypes area accepts these moves but ignores them in all four directions.
	    switch( CursorCurrentArea )
	    {
	        case UIArea.BreadTypes:			
	            break;
	        case UIArea.Weekdays:
	            // Thursday and NextMonday act as row ends, and the next day is chosen only if its
	            // UI exists.
	            if( _selectedDay != CalendarWeekdays.Thursday && _selectedDay != CalendarWeekdays.NextMonday)
	            {
	                var newSelectedDay = ( _selectedDay + 1 );
	                if(_dayUIs.ContainsKey(newSelectedDay))
	                {
	                    SelectedDay = newSelectedDay;				
	                }            
	            }	
	            break;
	    }		
	}

	public void SelectLeft()
	{
	    switch( CursorCurrentArea )
	    {
	        case UIArea.BreadTypes:
	            break;	
	        case UIArea.Weekdays:
	            // Monday and Friday act as row starts that block moving left.
	            if( _selectedDay != CalendarWeekdays.Monday && _selectedDay != CalendarWeekdays.Friday)
	            {			
	                SelectedDay = ( _selectedDay - 1);
	            }						
	            break;
	    }
	}

	public void SelectUp()
	{
	    switch( CursorCurrentArea )
	    {
	        case UIArea.BreadTypes:	
	            break;
	        case UIArea.Weekdays:
	            // Moves up a row by subtracting CalendarPage.DaysPerRow from the day's underlying
	            // value when that value is above 3.
	            if((int)_selectedDay > 3)
	            {
	                var newSelection = _selectedDay - CalendarPage.DaysPerRow;				
	                SelectedDay = newSelection;						
	            }		
	            break;
	    }
	}

	public void SelectDown()
	{
	    switch( CursorCurrentArea )
	    {
	        case UIArea.BreadTypes:
	            break;	
	        case UIArea.Weekdays:	        
	            // From a day whose value is under 3, moves down a row if that day exists.
	            // Otherwise, when the page holds more than one row, it jumps to the day whose
	            // value equals the number of UIs minus one.
	            if((int)_selectedDay < 3)
	            {
	                var newSelection = _selectedDay + CalendarPage.DaysPerRow;
	                if(_dayUIs.ContainsKey(newSelection))
	                {
	                    SelectedDay = newSelection;
	                }
	                else if(_dayUIs.Count > CalendarPage.DaysPerRow)
	                {
	                    SelectedDay = (CalendarWeekdays)(_dayUIs.Count - 1);
	                }
	            }
	            else if(_selectedDay == CalendarWeekdays.Thursday)
	            {
	                // Thursday also jumps to that same day.
	                SelectedDay = (CalendarWeekdays)(_dayUIs.Count - 1);
	            }		
	            break;
	    }
	}
	
	public void OnSubmit()
	{
		// Sends the selected day as it stands, including Undefined.
		LTGame.Broadcast(new CalendarDayClickedSignal(_selectedDay));
	}
	
	public void OnBack()
	{
		LTGame.Broadcast(new ViewCommunity());
	}

	protected void Update()
	{
		if(_tabs)
		{
			// Pushes the selected mode to the tabs every frame.
			_tabs.UpdateTabs(_selectedGameMode);
		}
	}
	
	public void OpenCalendarCover()
	{
		CalendarCover.Open();		
		if(BreadTypePreview != null)
			BreadTypePreview.CalendarClosed = false;
	}
	
	public void CloseCalendarCover()
	{
		CalendarCover.Close();
		if(BreadTypePreview != null)
			BreadTypePreview.CalendarClosed = true;
	}
	
	public void SetCalendarCoverActiveMode(LTGameMode mode)
	{
		CalendarCover.ActiveMode = mode;
	}
	
	public enum UIArea{
		BreadTypes,
		Weekdays,
	}
}
