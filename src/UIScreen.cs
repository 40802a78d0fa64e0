/// <summary>
/// The screens of the UI screens controller, one per panel it holds.
/// </summary>
public enum UIScreen
{
	MainMenu,
	Leaderboards,
	Settings,
	LevelSelect,
	PauseMenu,
	Sharing,
	Uploading,
	GameOver,
	Win,
	InGame,
}
