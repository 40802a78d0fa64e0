using UnityEngine;

/// <summary>
/// Keyboard and pad navigation of the level-select calendar, beside the level select screen: while that screen shows,
/// the select and d-pad gestures move the calendar's day cursor and submit asks for the selected day's level (with no
/// day selected there is nothing to ask for); the next and previous page gestures change the calendar's mode to the
/// tab on the right or on the left.
/// Back is the screen's own (it returns to the mode select).
/// </summary>
[RequireComponent(typeof(LevelSelectScreenActivity))]
public class CalendarNavigation : MonoBehaviour
{
	private UserInputInterface _input;
	private LevelSelectScreenActivity _screen;

	void Awake()
	{
		gameObject.EnsureComponent(ref _input);
		_screen = GetComponent<LevelSelectScreenActivity>();
	}

	void Update()
	{
		if (!_screen.IsActive)
			return;

		var context = _input.Context<MainMenuInputContext>();
		var calendar = _screen.Menu.CalendarController;
		if (context.IsPerformingAny(MainMenuInputContext.Gestures.SelectUp, MainMenuInputContext.Gestures.DPadUp))
		{
			calendar.SelectUp();
		}
		if (context.IsPerformingAny(MainMenuInputContext.Gestures.SelectDown, MainMenuInputContext.Gestures.DPadDown))
		{
			calendar.SelectDown();
		}
		if (context.IsPerformingAny(MainMenuInputContext.Gestures.SelectLeft, MainMenuInputContext.Gestures.DPadLeft))
		{
			calendar.SelectLeft();
		}
		if (context.IsPerformingAny(MainMenuInputContext.Gestures.SelectRight, MainMenuInputContext.Gestures.DPadRight))
		{
			calendar.SelectRight();
		}
		if (context.IsPerforming(MainMenuInputContext.Gestures.Submit) && calendar.SelectedDayUI != null)
		{
			calendar.OnSubmit();
		}
		if (context.IsPerforming(MainMenuInputContext.Gestures.NextPage))
		{
			calendar.SelectRightMode();
		}
		if (context.IsPerforming(MainMenuInputContext.Gestures.PreviousPage))
		{
			calendar.SelectLeftMode();
		}
	}
}
