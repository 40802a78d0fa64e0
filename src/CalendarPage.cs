using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A page of the level-select calendar: a slot for each day's card, four days a row. A day without a slot
/// set on the page gets one made in its place on the grid.
/// </summary>
public class CalendarPage : MonoBehaviour
{
	public const int DaysPerRow = 4;

	[SerializeField]
	private List<Transform> _daySlots = new List<Transform>();
	[SerializeField]
	private Vector2 _slotSpacing = new Vector2(0.25f, 0.25f);

	public Transform GetParentTransformForDay(CalendarWeekdays day)
	{
		int index = (int)day;
		while (_daySlots.Count <= index)
		{
			_daySlots.Add(null);
		}
		if (_daySlots[index] == null)
		{
			var slot = new GameObject(day.ToString()).transform;
			slot.SetParent(transform, false);
			slot.localPosition = new Vector3(index % DaysPerRow * _slotSpacing.x, -(index / DaysPerRow) * _slotSpacing.y, 0f);
			_daySlots[index] = slot;
		}
		return _daySlots[index];
	}
}
