namespace ZenriVik.UI
{
	/// <summary>
	/// The screens of the main menu's state machine (MainMenuNavigation).
	/// </summary>
	public enum MainMenuStates
	{
		Loading,
		CompanyLogo,
		Title,
		Community,
		ModeSelect,
		LevelSelect,
		BreadSelect,
		LevelInspect,
		Credits,
	}
}
