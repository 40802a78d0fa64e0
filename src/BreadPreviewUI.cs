using UnityEngine;

/// <summary>
/// The bread shown beside the level-select calendar: visible while the calendar is open on Free Roam, the mode
/// where a bread is chosen.
/// </summary>
public class BreadPreviewUI : MonoBehaviour
{
	[SerializeField]
	private GameObject _preview;

	private LTGameMode _selectedGameMode;
	private bool _calendarClosed = true;

	public LTGameMode SelectedGameMode
	{
		get { return _selectedGameMode; }
		set
		{
			_selectedGameMode = value;
			Refresh();
		}
	}

	public bool CalendarClosed
	{
		get { return _calendarClosed; }
		set
		{
			_calendarClosed = value;
			Refresh();
		}
	}

	public bool IsShowing
	{
		get { return !_calendarClosed && _selectedGameMode == LTGameMode.FreeRoam; }
	}

	private void Refresh()
	{
		if (_preview != null)
		{
			_preview.SetActive(IsShowing);
		}
	}
}
