/// <summary>
/// The buttons of the in-game pause menu.
/// </summary>
public enum PauseMenuOptions
{
	Goals,
	Restart,
	Settings,
	Sharing,
	Quit,
}
