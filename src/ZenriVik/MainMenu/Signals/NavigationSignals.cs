using Engine.Systems.FSM;

namespace ZenriVik.MainMenu.Signals
{
	/// <summary>
	/// Asks the main menu to go to the fridge of options.
	/// </summary>
	public class ViewCommunity : IStateSignal
	{
	}

	/// <summary>
	/// Asks the main menu to go to the mode select (the calendar cover).
	/// </summary>
	public class ViewModeSelect : IStateSignal
	{
	}

	/// <summary>
	/// Asks the main menu to go to the level select calendar.
	/// </summary>
	public class ViewLevelSelect : IStateSignal
	{
	}

	/// <summary>
	/// Asks the main menu to show the credits.
	/// </summary>
	public class ViewCreditsSignal : IStateSignal
	{
	}

	/// <summary>
	/// Asks the main menu to show the leaderboards.
	/// </summary>
	public class ViewLeaderboards : IStateSignal
	{
	}

	/// <summary>
	/// An option of the fridge was pointed at.
	/// </summary>
	public class SelectMenuOptionSignal : IStateSignal
	{
		public readonly MainMenuOption Option;

		public SelectMenuOptionSignal(MainMenuOption option)
		{
			Option = option;
		}
	}

	/// <summary>
	/// A bread was chosen on the bread select.
	/// </summary>
	public class BreadTypeSelectedSignal : IStateSignal
	{
		public readonly SelectableBreadType Bread;

		public BreadTypeSelectedSignal(SelectableBreadType bread)
		{
			Bread = bread;
		}
	}

	/// <summary>
	/// A day of the level select calendar was pointed at.
	/// </summary>
	public class CalendarDayMouseOverSignal : IStateSignal
	{
		public readonly CalendarWeekdays Day;

		public CalendarDayMouseOverSignal(CalendarWeekdays day)
		{
			Day = day;
		}
	}
}
