using Engine.Systems.FSM;

namespace ZenriVik.MainMenu
{
	/// <summary>
	/// Asks the play state to pause and open the pause menu at the option.
	/// </summary>
	public class ShowPauseMenu : IStateSignal
	{
		public readonly PauseMenuOptions Option;

		public ShowPauseMenu(PauseMenuOptions option)
		{
			Option = option;
		}
	}

	/// <summary>
	/// Asks the main menu to open its settings overlay at the option.
	/// </summary>
	public class ShowSettingsMenu : IStateSignal
	{
		public readonly OverlayMenuOptions Option;

		public ShowSettingsMenu(OverlayMenuOptions option)
		{
			Option = option;
		}
	}

	/// <summary>
	/// Asks the current state to close its settings or pause menu.
	/// </summary>
	public class HideSettingsMenu : IStateSignal
	{
	}

	/// <summary>
	/// Asks the current state to open its settings or pause menu when closed, and close it when open.
	/// </summary>
	public class ToggleSettingsMenu : IStateSignal
	{
	}
}
