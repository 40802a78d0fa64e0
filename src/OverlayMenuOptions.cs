/// <summary>
/// The options of the main menu's overlay (settings) menu.
/// </summary>
public enum OverlayMenuOptions
{
	None,
	Resume,
	Settings,
	Leaderboard,
	Tutorial,
	Tf2,
	May4th,
	Locale,
	Credits,
	Quit,
}
