/// <summary>
/// The days of the level-select calendar: a venue's day is its place in the unlock order (Kitchen
/// on Monday), Epilogue on the Monday after; the calendar shows four days a row. Undefined is no day.
/// </summary>
public enum CalendarWeekdays
{
	Monday,
	Tuesday,
	Wednesday,
	Thursday,
	Friday,
	Saturday,
	Sunday,
	NextMonday,
	Undefined,
}
